// Stand-in for PUN's room and player types: RoomInfo (as listed in the lobby), Room (the room
// joined; open and visible go to the relay), PhotonPlayer, PhotonTargets.
using ExitGames.Client.Photon;

public enum PhotonTargets
{
    All,
    Others,
    MasterClient,
    AllBuffered,
    OthersBuffered
}

public class PhotonPlayer
{
    private readonly int id;

    internal PhotonPlayer(int id)
    {
        this.id = id;
    }

    public int ID
    {
        get { return id; }
    }

    /// <summary>
    /// Gives only the zero-padded ID, such as "#07"; PUN's version also adds the player's name in
    /// quotes.
    /// </summary>
    public override string ToString()
    {
        return "#" + id.ToString("00");
    }
}

public class RoomInfo
{
    internal string nameField;
    internal int playerCountField;
    internal int maxPlayersField;
    internal Hashtable customPropertiesField = new Hashtable();

    internal RoomInfo()
    {
    }

    public string name
    {
        get { return nameField; }
    }

    public int playerCount
    {
        get { return playerCountField; }
    }

    public int maxPlayers
    {
        get { return maxPlayersField; }
    }

    public Hashtable customProperties
    {
        get { return customPropertiesField; }
    }
}

public class Room : RoomInfo
{
    internal PhotonClient client;
    internal bool openField;
    internal bool visibleField;

    internal Room()
    {
    }

    public bool open
    {
        get { return openField; }
        set
        {
            openField = value;
            client.SetRoom(openField, visibleField);
        }
    }

    public bool visible
    {
        get { return visibleField; }
        set
        {
            visibleField = value;
            client.SetRoom(openField, visibleField);
        }
    }
}
