/// <summary>
/// Declares two keys, valued 0 and 1 by declaration order.
/// </summary>
public enum MCDBInfoKey
{
    key_Version,
    Device_Id
}
