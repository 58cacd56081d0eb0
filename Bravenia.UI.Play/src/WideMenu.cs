namespace Bravenia.UI.UpdateLibrary
{
    /// <summary>
    /// Whether the disc menu is 16:9 (true) or 4:3.
    /// </summary>
    public class WideMenu
    {
        private static readonly WideMenu m_instance = new WideMenu();

        public static WideMenu Instance
        {
            get { return m_instance; }
        }

        public bool Is16_9 { get; set; }
    }
}
