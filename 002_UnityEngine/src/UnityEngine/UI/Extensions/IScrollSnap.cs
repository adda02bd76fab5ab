namespace UnityEngine.UI.Extensions
{
    /// <summary>
    /// Scroll views chilren can implement this interface if custom cell neighbors exist
    /// </summary>
    internal interface IScrollSnap
    {
        /// <summary>
        /// Internal, so only this assembly can implement or call it.
        /// </summary>
        void ChangePage(int page);
        void SetLerp(bool value);
        int CurrentPage();
        void StartScreenChange();
    }
}
