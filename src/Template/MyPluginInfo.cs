/*
 * Plugin identity constants, with the GUID equal to the name.
 */
namespace Template
{
	public static class MyPluginInfo
	{
		public const string PLUGIN_GUID = "SkipToNuclearWinter";
		public const string PLUGIN_NAME = "SkipToNuclearWinter";
		public const string PLUGIN_VERSION = "1.0.0";
	}
}
