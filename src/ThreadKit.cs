/*
 * Throws and catches an Exception to hand one carrying the current stack to Log.error.
 */
using System;

public class ThreadKit
{

	public static void  dumpStack()
	{
		try
		{
			throw new Exception();
		}
		catch(Exception e)
		{
			Log.error (null, e);
		}
	}
}
