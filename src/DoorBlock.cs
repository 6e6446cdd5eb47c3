/*
 * A block whose in-game death clears the stage before normal block death.
 */
using UnityEngine;

public class DoorBlock : Block
{
	public override void DieByInGame(){BreakDoorBoxManager.Instance.StageClear();base.DieByInGame();}
}
