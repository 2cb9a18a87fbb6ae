namespace Bamboo
{
    /// <summary>
    /// Row view model for a folder pair; the rows bind only to what UIItem offers.
    /// </summary>
    public class UIJob : UIItem<BambooData.Job>
    {
    }
}
