using System.Collections.Generic;

//    自己写一个协程调用， 来方便一些不作为Mono的类进行协程继续调用
public delegate System.Collections.IEnumerator IECallBackT<T>(T t);
