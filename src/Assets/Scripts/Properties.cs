/// <summary>
/// Holds the build-index numbers that SceneManager.LoadScene uses to load each scene.
/// </summary>
public class Properties {

    public static class SceneNumber {
        public static readonly int START_PANEL = 0;
        public static readonly int MENU = 1;
        public static readonly int GAME = 2;
        public static readonly int CUSTOM = 3;
        public static readonly int ALL_CARDS = 4;
    }

}
