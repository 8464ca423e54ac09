// Stand-in for 2D Toolkit's sprite collection size settings.
public class tk2dSpriteCollectionSize
{
	public float pixelsPerMeter = 100f;

	public static tk2dSpriteCollectionSize ForTk2dCamera() { return new tk2dSpriteCollectionSize { pixelsPerMeter = 1f }; }
}
