/// <summary>
/// These are the game's modes; Table.Settle treats WaitingTouch and RollCountry as waiting.
/// </summary>
public enum GameRegim
{
    WaitingTouch,
    FadeInOut,
    RollCountry,
    RollTop,
    UpNaperstok,
    StartingPlay,
    StartRotate
}
