/// <summary>
/// The game's store settings; the package id is a placeholder.
/// </summary>
public class AdNetworkID_Android
{
	public const string PACKAGE_NAME = "com.example.horserunner";
}
