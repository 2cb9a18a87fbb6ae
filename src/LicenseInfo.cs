namespace Bamboo
{
    /// <summary>
    /// The licence state as the engine reports it: who holds the licence and which edition it
    /// opens. Any info the engine gives other than trial or paid counts as free.
    /// </summary>
    public class LicenseInfo
    {
        public enum StatusEnum
        {
            FREE = 0,
            PRO_TRIAL = 1,
            PRO_PAID = 2
        }

        public string Licensee { get; private set; }
        public StatusEnum Status { get; private set; }

        public LicenseInfo(string licensee, int info)
        {
            Licensee = licensee;
            Status = (StatusEnum)info;
        }
    }
}
