/// <summary>
/// Ids of the rush power-ups. A block of type 1xx passes xx to ShootUpManager.setPowerUp as both the
/// power-up id and the block id (Block.cs), and while the rush lasts every broken block drops that
/// block id through Block.DropItemForBlockId, which knows only the gem ids 40-43 and 45. So each rush
/// carries the id of the gem it showers: silver star, gold star, emerald, ruby, crystal.
/// </summary>
public enum UseItemType
{
	JUMP_5 = 40,
	JUMP_10 = 41,
	JUMP_15 = 42,
	JUMP_20 = 43,
	JUMP_FEVER = 45,
}
