/// <summary>
/// Oncoming traffic: it walks its lane's points backward.
/// </summary>
public class TransformCarControllerAI2Way : BP_CarAI
{
    protected override int direction { get { return -1; } }
}
