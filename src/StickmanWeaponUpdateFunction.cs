using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Swaps the weapon parts of a character for those of another character prefab.
/// </summary>
public static class StickmanWeaponUpdateFunction
{
    /// <summary>
    /// Every part carrying a WeaponIdentifier or WeaponRegister is removed from the target's archer,
    /// and a copy of each such part of the prefab is placed under the target part of the same
    /// name as its parent in the prefab.
    /// </summary>
    public static void SetWeapon(StickmanArcherCharacter target, StickmanArcherCharacter prefab)
    {
        foreach (WeaponGenerator generator in target.archer.GetComponentsInChildren<WeaponGenerator>(true))
        {
            generator.Destroyed = true;
        }
        foreach (Transform part in weaponParts(target.archer.transform))
        {
            Object.Destroy(part.gameObject);
        }

        Transform[] targetParts = target.archer.GetComponentsInChildren<Transform>(true);
        foreach (Transform part in weaponParts(prefab.archer.transform))
        {
            Transform parent = FuncHingeJoints.getTransformByName(part.parent.name, targetParts);
            if (parent != null)
            {
                Object.Instantiate(part, parent, false).name = part.name;
            }
        }
    }

    // outermost weapon parts only; inner ones go with them
    private static Transform[] weaponParts(Transform archer)
    {
        List<Transform> parts = archer.GetComponentsInChildren<WeaponIdentifier>(true).Select(weapon => weapon.transform)
            .Concat(archer.GetComponentsInChildren<WeaponRegister>(true).Select(weapon => weapon.transform))
            .Distinct().ToList();
        return parts.Where(part => !insidePart(part, parts)).ToArray();
    }

    private static bool insidePart(Transform part, List<Transform> parts)
    {
        for (Transform parent = part.parent; parent != null; parent = parent.parent)
        {
            if (parts.Contains(parent))
                return true;
        }
        return false;
    }
}
