// The states of a player's StateMachine during a rally.
public enum StateType
{
    Idle,
    Serve,
    Action,
    End
}
