// Scenes loaded by their SceneData id through an enum: the jackpot game the tournament opens on reaching rank 1.
public enum Scene
{
	JackpotGame = 15
}
