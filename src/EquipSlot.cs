/*
 * Holds one equipment slot: its type, attach point name, target transform and equipped item, which
 * may be null.
 */
using System;
using UnityEngine;
using System.Security.Cryptography;
using Weldato.Network;

[Serializable]
public class EquipSlot
{
    public EquipSlotType equipSlotType;
    public string attachPoint;
    public Transform transformToAttach;
    public Item item;
}
