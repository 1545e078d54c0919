using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Coroutine and GameObject helpers shared by the scenes.
/// </summary>
public static class UniGOFunc
{
    public static IEnumerator delayCoroutine(Action action, float delay)
    {
        yield return new WaitForSeconds(delay);
        action();
    }

    public static IEnumerator delayCoroutineRealtime(Action action, float delay)
    {
        yield return new WaitForSecondsRealtime(delay);
        action();
    }

    public static IEnumerator endFrameCoroutine(Action action)
    {
        yield return new WaitForEndOfFrame();
        action();
    }

    public static IEnumerator JumpFrame(Action action, int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            yield return null;
        }
        action();
    }

    /// <summary>
    /// Checks until once a frame, starting at once, and runs then when it holds.
    /// </summary>
    public static IEnumerator WaitCoroutine(Func<bool> until, Action then)
    {
        while (!until())
        {
            yield return null;
        }
        then();
    }

    /// <summary>
    /// Adds a T to destination and copies into it the fields Unity serializes on original, those
    /// declared in the game's own classes.
    /// </summary>
    public static T CopyComponent<T>(T original, GameObject destination) where T : Component
    {
        Type type = original.GetType();
        Component copy = destination.AddComponent(type);
        for (Type t = type; t != null && t.Assembly == type.Assembly; t = t.BaseType)
        {
            foreach (FieldInfo field in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false))
                    continue;
                if (field.IsPublic || field.IsDefined(typeof(SerializeField), false))
                    field.SetValue(copy, field.GetValue(original));
            }
        }
        return (T)copy;
    }

    /// <summary>
    /// The nearest of transform and its ancestors that has a component of type. When none has, the
    /// root is returned, so the caller's GetComponent then finds nothing.
    /// </summary>
    public static Transform getParent(Transform transform, Type type)
    {
        Transform current = transform;
        while (current.GetComponent(type) == null && current.parent != null)
        {
            current = current.parent;
        }
        return current;
    }

    /// <summary>
    /// Every descendant of gameObject, inactive ones included, parents before their children.
    /// </summary>
    public static GameObject[] getAllChildren(GameObject gameObject)
    {
        List<GameObject> children = new List<GameObject>();
        foreach (Transform child in gameObject.transform)
        {
            children.Add(child.gameObject);
            children.AddRange(getAllChildren(child.gameObject));
        }
        return children.ToArray();
    }

    /// <summary>
    /// The velocity of the impact: the two bodies' velocity relative to each other.
    /// </summary>
    public static Vector2 collisionVelocity(Collision2D collision)
    {
        return collision.relativeVelocity;
    }

    /// <summary>
    /// The canvas drawn on top (highest sorting order), which popups are parented to.
    /// </summary>
    public static Canvas upperCanvas()
    {
        return UnityEngine.Object.FindObjectsOfType<Canvas>().OrderBy(canvas => canvas.sortingOrder).LastOrDefault();
    }

    /// <summary>
    /// Loads the prefab from Resources, puts a copy on the top canvas and activates it.
    /// </summary>
    public static T InstantiatePopup<T>(string resourceName) where T : Component
    {
        T popup = UnityEngine.Object.Instantiate(Resources.Load<T>(resourceName), upperCanvas().transform, false);
        popup.gameObject.SetActive(true);
        return popup;
    }

    /// <summary>
    /// As InstantiatePopup, with the popup's top edge lowered below the banner while one shows.
    /// </summary>
    public static T InstantiatePopupAdsSize<T>(string resourceName) where T : Component
    {
        T popup = InstantiatePopup<T>(resourceName);
        RectTransform rectTransform = popup.transform as RectTransform;
        if (BannerAdsVisibility.isVisible && !RemoveAdsPref.IsAdRemoved() && rectTransform != null)
        {
            rectTransform.offsetMax = new Vector2(rectTransform.offsetMax.x, rectTransform.offsetMax.y - bannerHeight(popup.GetComponentInParent<Canvas>()));
        }
        return popup;
    }

    /// <summary>
    /// A smart banner is 32, 50 or 90 dp high for screens up to 400 dp, up to 720 dp and above;
    /// the result is in the canvas's units.
    /// </summary>
    private static float bannerHeight(Canvas canvas)
    {
        float dpi = Screen.dpi > 0 ? Screen.dpi : 160;
        float screenHeight = Screen.height * 160 / dpi;
        float banner = screenHeight <= 400 ? 32 : (screenHeight <= 720 ? 50 : 90);
        return banner * dpi / 160 / canvas.scaleFactor;
    }
}
