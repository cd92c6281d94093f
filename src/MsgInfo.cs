/*
 * Message records. [NonSerialized] keeps status out of any serializer that honors that attribute.
 */
using System;

public class  MsgInfo
{
    [NonSerialized]
    public bool status;
    public string info;
    public string from;
    public string to;
    public int coin;
    public string type;

    public int id;

    public override string ToString()
    {
        // Returns a fixed label and includes no field values.
        return string.Format("[MsgInfo]");
    }
}

public class ConsumeMsgInfo
{
    public string info;
    public int coin;
    public int mid;
}
