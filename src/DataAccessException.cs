using System;

/// <summary>
/// An error answer to a request (the server's code and message), or a request lost to a timeout
/// (DataAccessHandler.err2) or a dropped connection (err3, Contect is the connection).
/// </summary>
public class DataAccessException : Exception
{
	private int type;

	public Connect Contect;

	public DataAccessException(int type, string message) : base(message)
	{
		this.type = type;
	}

	public int getType()
	{
		return type;
	}
}
