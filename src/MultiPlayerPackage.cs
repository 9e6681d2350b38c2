/// <summary>
/// One multiplayer world: an array of level and sky pairs.
/// </summary>
[System.Serializable]
public class MultiPlayerPackage
{
    public MultiPlayerWorlds[] Levels;
}
