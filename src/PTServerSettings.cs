/// <summary>
/// Where the game's downloadable files are: the S3 bucket, its region and the read-only access
/// key.
/// </summary>
public static class PTServerSettings
{
	public static string AWSBucketName = "game-content";
	public static string AWSRegion = "us-east-1";
	public static string AWSAccessKeyID = "GAMECONTENTREADER";
	public static string AWSSecretAccessKey = "game-content-reader-secret";
}
