/*
 * Holds one gear item's ids, slot and texture name.
 */
using System;
[System.Serializable()]
public class GearVo
{
    public int gearId;
    public int modelId;
    public int slotId;
    public string texture;
}
