namespace TorroZa.Logic
{
    /// <summary>
    /// none = 0 is the value of a DINType that was never assigned.
    /// </summary>
    public enum DINType
    {
        none = 0,
        A4TypeA = 1, // DIN 5008 form A
        A4TypeB = 2, // DIN 5008 form B
    }
}
