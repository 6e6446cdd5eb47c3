// What Map.ClearCurrentStage leads to: a stage cleared before, the next map, or the next stage.
public enum NextAction
{
	깼던것,
	다음맵,
	다음스테이지
}
