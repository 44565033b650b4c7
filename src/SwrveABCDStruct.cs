/// <summary>
/// Groups four unsigned 32-bit values, A to D, with no behavior.
/// </summary>
internal struct SwrveABCDStruct
{
    public uint A;
    public uint B;
    public uint C;
    public uint D;
}
