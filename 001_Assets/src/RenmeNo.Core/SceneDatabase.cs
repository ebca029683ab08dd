// One scene of the game (Data/Scene/SceneData): the id SceneManager loads it by, and its name.
[System.Serializable]
public class SceneDatabase
{
	public int ID;
	public string name;
}
