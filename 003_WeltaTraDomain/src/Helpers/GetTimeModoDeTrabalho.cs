using WeltaTra.Domain.Enums;

namespace WeltaTra.Domain.Helpers
{
    public static class GetTimeModoDeTrabalho
    {
        /// <summary>
        /// The monitoring interval of the work mode, in minutes; any other code keeps the
        /// current one.
        /// </summary>
        public static int GetTime(ModoDeTrabalho modo, int intervaloAtual)
        {
            switch (modo)
            {
                case ModoDeTrabalho.Normal:
                    return 15;
                case ModoDeTrabalho.EconomiaDeEnergia:
                    return 60;
                case ModoDeTrabalho.Emergencia:
                    return 1;
                default:
                    return intervaloAtual;
            }
        }
    }
}
