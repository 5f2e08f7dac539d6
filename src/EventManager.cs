/// <summary>
/// Declares callback delegate types that return nothing and take zero, one or two typed arguments.
/// </summary>
public delegate void CallBack();

public delegate void CallBack<T1>(T1 t);

public delegate void CallBack<T1, T2>(T1 t1, T2 t2);
