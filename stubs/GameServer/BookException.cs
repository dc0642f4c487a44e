// Stand-in for the game's server: part of its reply book.
using System;

namespace GameServer
{
	public class BookException : Exception
	{
		public BookException(string message) : base(message)
		{
		}
	}
}
