// Stands in for iTween (the tweening plugin): ValueTo, MoveTo and ShakePosition add an iTween
// component to the target that runs the tween over the engine's frames (linear easing) and calls
// the `onupdate` / `oncomplete` methods by name on the target's behaviours, as SendMessage would.
// Keys (any case): from, to, position (Vector3 or Transform), x, y, z, islocal, time, speed, delay,
// looptype, onupdate, oncomplete, oncompletetarget. Destroying the component stops the tween.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Each call adds a separate iTween component; Update waits out the delay, begin reads the start
/// and end values once, and apply moves the object or reports the value every frame until progress
/// reaches 1, when the loop type either removes the component or restarts it.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum LoopType
    {
        none,
        loop,
        pingPong
    }

    enum Kind
    {
        value,
        move,
        shake
    }

    Kind kind;
    Hashtable args;
    float delay;
    float time;
    float runningTime;
    bool running;
    LoopType loopType;
    bool isLocal;
    float fromValue, toValue;
    Vector3 fromPosition, toPosition, shakeAmount;

    public static Hashtable Hash(params object[] args)
    {
        var hashTable = new Hashtable(args.Length / 2);
        // An odd trailing key is dropped silently here, whereas iTween's Hash logs an error and
        // returns null.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hashTable.Add(args[i], args[i + 1]);
        }
        return hashTable;
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        launch(target, Kind.value, args);
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        launch(target, Kind.move, args);
    }

    public static void ShakePosition(GameObject target, Vector3 amount, float time)
    {
        launch(target, Kind.shake, Hash("amount", amount, "time", time));
    }

    static void launch(GameObject target, Kind kind, Hashtable args)
    {
        var tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
        tween.delay = number("delay", tween.args, 0);
        tween.time = number("time", tween.args, 1);
        tween.isLocal = tween.args["islocal"] is bool local && local;
        // A looptype given as a string is ignored here, though iTween parses it.
        if (tween.args["looptype"] is LoopType loop)
        {
            tween.loopType = loop;
        }
    }

    static float number(string key, Hashtable args, float fallback)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
    }

    void Update()
    {
        // A copy made by Instantiate carries no tween.
        if (args == null)
        {
            return;
        }
        if (!running)
        {
            delay -= Time.deltaTime;
            if (delay > 0)
            {
                return;
            }
            begin();
        }
        runningTime += Time.deltaTime;
        // Any easetype is ignored and progress stays linear, while iTween defaults to easeOutExpo.
        float percentage = time > 0 ? Mathf.Clamp01(runningTime / time) : 1f;
        apply(percentage);
        if (percentage < 1)
        {
            return;
        }
        // No oncompleteparams value is passed on, unlike iTween, which hands it to the method.
        callBack("oncomplete", null);
        switch (loopType)
        {
            case LoopType.none:
                args = null;
                Destroy(this);
                break;
            case LoopType.loop:
                runningTime = 0;
                break;
            case LoopType.pingPong:
                runningTime = 0;
                var value = fromValue;
                fromValue = toValue;
                toValue = value;
                var position = fromPosition;
                fromPosition = toPosition;
                toPosition = position;
                break;
        }
    }

    // Start values are taken when the delay is over.
    void begin()
    {
        running = true;
        switch (kind)
        {
            case Kind.value:
                fromValue = number("from", args, 0);
                toValue = number("to", args, 0);
                break;
            case Kind.move:
                fromPosition = position;
                toPosition = fromPosition;
                var target = args["position"];
                if (target is Transform targetTransform)
                {
                    toPosition = isLocal ? targetTransform.localPosition : targetTransform.position;
                }
                else if (target is Vector2 targetPoint)
                {
                    toPosition = new Vector3(targetPoint.x, targetPoint.y, toPosition.z);
                }
                else if (target != null)
                {
                    toPosition = (Vector3)target;
                }
                toPosition.x = number("x", args, toPosition.x);
                toPosition.y = number("y", args, toPosition.y);
                toPosition.z = number("z", args, toPosition.z);
                if (args.ContainsKey("speed") && !args.ContainsKey("time"))
                {
                    time = Vector3.Distance(fromPosition, toPosition) / number("speed", args, 1);
                }
                break;
            case Kind.shake:
                fromPosition = position;
                shakeAmount = (Vector3)args["amount"];
                break;
        }
    }

    void apply(float percentage)
    {
        switch (kind)
        {
            case Kind.value:
                callBack("onupdate", Mathf.Lerp(fromValue, toValue, percentage));
                break;
            case Kind.move:
                position = Vector3.Lerp(fromPosition, toPosition, percentage);
                callBack("onupdate", null);
                break;
            case Kind.shake:
                // The shake fades out and leaves the object where it started.
                float strength = 1 - percentage;
                position = fromPosition + new Vector3(
                    UnityEngine.Random.Range(-shakeAmount.x, shakeAmount.x) * strength,
                    UnityEngine.Random.Range(-shakeAmount.y, shakeAmount.y) * strength,
                    UnityEngine.Random.Range(-shakeAmount.z, shakeAmount.z) * strength);
                callBack("onupdate", null);
                break;
        }
    }

    Vector3 position
    {
        get { return isLocal ? transform.localPosition : transform.position; }
        set
        {
            if (isLocal)
            {
                transform.localPosition = value;
            }
            else
            {
                transform.position = value;
            }
        }
    }

    // Calls every method of that name on the behaviours of the target (this object unless
    // "<key>target" names another), of any visibility, with the value when it takes one.
    void callBack(string key, object value)
    {
        var methodName = args[key] as string;
        if (methodName == null)
        {
            return;
        }
        var target = args[key + "target"] as GameObject ?? gameObject;
        foreach (var behaviour in target.GetComponents<MonoBehaviour>())
        {
            if (behaviour is iTween)
            {
                continue;
            }
            for (var type = behaviour.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                var method = Array.Find(type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                    m => m.Name == methodName && m.GetParameters().Length <= 1);
                if (method != null)
                {
                    method.Invoke(behaviour, method.GetParameters().Length == 1 ? new[] { value } : null);
                    break;
                }
            }
        }
    }
}
