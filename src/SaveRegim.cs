/// <summary>
/// Save states: waiting or started, then a good or failed save or load.
/// </summary>
public enum SaveRegim
{
    WaitSave,
    StartSave,
    GoodSave,
    NotGoodSave,
    GoodLoad,
    NotGoodLoad
}
