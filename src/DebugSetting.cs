/// <summary>
/// Debug toggles; Count trails the entries and equals their number, two.
/// </summary>
public enum DebugSetting
{
	ForceDisableAssetBundles,
	ForceEnableFlyCam,

	Count
}
