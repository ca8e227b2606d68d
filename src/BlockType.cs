/// <summary>
/// Block type ids compared with the int field Block.BlockType. Type 0 is an empty cell the player
/// can move through; a broken block becomes one.
/// </summary>
public static class BlockType
{
	public const int NORMAL = 0;
}
