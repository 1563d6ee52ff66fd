/// <summary>
/// The project's settings; everything is at its plain default, with debug logging off.
/// </summary>
public static class ProjectSettingsManager
{
    public class Settings
    {
        public bool billing_manager_debug = false;
    }

    public static Settings settings = new Settings();
}
