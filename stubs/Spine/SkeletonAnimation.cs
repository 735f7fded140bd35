// Replacement for the Spine skeleton animation runtime (SkeletonAnimation, Skeleton, Slot), written
// from the game's calls: nothing is drawn; the skeleton keeps the skin, tint and slot colours set on it.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SkeletonAnimation : MonoBehaviour
{
    /// <summary>The slots of the skeleton, as its data asset lists them.</summary>
    public string[] slotNames = new string[0];
    [NonSerialized] Skeleton built;

    public Skeleton skeleton { get { return built ?? (built = new Skeleton(slotNames)); } }
}

public class Skeleton
{
    public float r = 1, g = 1, b = 1, a = 1;
    readonly List<Slot> slots = new List<Slot>();

    public Skeleton(IEnumerable<string> slotNames)
    {
        foreach (string n in slotNames) slots.Add(new Slot(n));
    }

    public string SkinName { get; private set; }

    public void SetSkin(string skinName) { SkinName = skinName; }

    public Slot FindSlot(string slotName) { return slots.Find(s => s.name == slotName); }
}

public class Slot
{
    public readonly string name;
    public float a = 1;
    public Slot(string name) { this.name = name; }
}
