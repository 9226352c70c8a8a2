//Implemented by whatever saves itself every few frames.
public interface PeriodicSaver
{
    int saveCount { get; set; }

    void Save();

    //Call once a frame: saves every 100th call.
    void TrySave()
    {
        saveCount++;
        if (saveCount % 100 == 0)
        {
            Save();
        }
    }
}
