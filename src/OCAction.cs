/*
 * Callback holders whose Invoke runs the stored action only while obj is non-null. They come in
 * zero-, one- and two-argument forms, used by the controllers' listener lists.
 */
using System;
public class OCAction {
    public object obj;
    public Action action;

    public void Invoke() {
        if (obj != null)
            action();
    }
}

public class OCAction<T> {
    public object obj;
    public Action<T> action;
    public void Invoke(T param) {
        if (obj != null)
            action(param);
    }
}

public class OCAction<T1, T2> {
    public object obj;
    public Action<T1, T2> action;
    public void Invoke(T1 param1, T2 param2) {
        if (obj != null)
            action(param1, param2);
    }
}
