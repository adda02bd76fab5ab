/// <summary>
/// Actor whose only setup is storing its data record and actor type through SetDataTemp.
/// </summary>
public class Actor_Animal : Actor
{
    public Actor_Animal(ActorDataItem dataTemp, ActorType actorType)
    {
        SetDataTemp(dataTemp, actorType);
    }
}
