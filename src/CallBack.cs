using System.Collections.Generic;

/// <summary>
/// 回调函数，这个回调都没有返回值，只是单纯的做方法调用用的
/// 如果要涉及数据对比筛选的，请使用 BoolCallBack, 这个返回值是bool值，用于对比筛选
/// </summary>
public delegate void CallBack();

/// <summary>
/// 带一个float变量的回调函数，用作参数接受
/// </summary>
public delegate void CallBackF(float f);

/// <summary>
/// 带一个int变量的回调函数，用作参数接受
/// </summary>
public delegate void CallBackI(int i);

/// <summary>
/// Despite the name, this takes an int, the same shape as CallBackI.
/// </summary>
public delegate void CallBackS(int s);

/// <summary>
/// 带一个bool变量的回调函数，用作数字对比，然后用作条件筛选
/// 建议用BoolCallBackWith代替
/// </summary>
public delegate bool CallBackB();

/// <summary>
/// 带一个bool变量的回调函数
/// 一般用作带参数的对比筛选
/// </summary>
public delegate bool CallBackBR<T>(T t);

/// <summary>
/// 带一个泛型变量的回调函数
/// 回调函数，这个回调都没有返回值，只是单纯的做方法调用用的
/// </summary>
public delegate void CallBackT<T>(T t);

/// <summary>
/// 带2个泛型变量的回调函数
/// 回调函数，这个回调都没有返回值，只是单纯的做方法调用用的
/// </summary>
public delegate void CallBackTs<T, U>(T t,U u);

/// <summary>
/// 带一个Action变量的回调函数，用作参数接受
/// </summary>
public delegate void CallBackAction(ActionEvent action);

/// <summary>
/// 带一个泛型变量，返回值为 UnityEngine.GameObject 的绑定方法
/// </summary>
public delegate UnityEngine.GameObject CallBackGT<T>(T t);
/// <summary>
/// 带一个 UnityEngine.GameObject 变量的回调函数，用作参数接受
/// </summary>
public delegate void CallBackGI(UnityEngine.GameObject obj, int i);

/// <summary>
/// 带一个List<GameObject>变量的回调函数，用作参数接受
/// </summary>
public delegate void CallBackList(System.Collections.Generic.List<UnityEngine.GameObject> objlists);
