namespace DeckShelf
{
    /// <summary>
    /// A full-screen ad; the platform implements it and registers it with DependencyService.
    /// </summary>
    public interface IInterstitialAd
    {
        System.Action OpenedAction { get; set; }
        System.Action ClosedAction { get; set; }

        void ShowInterstitial();
    }
}
