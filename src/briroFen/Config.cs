/*
 * Holds a trial-period constant and the directory the running assembly was loaded from.
 */
namespace briroFen
{
public class Config
{
	public const int TRIALPERIOD=1;
	public static string localPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase);
	public Config()
	{
	}
}

}
