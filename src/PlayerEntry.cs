/*
 * Holds one player's battle counters: armies on the way, arrived and lost, wins, losses and the
 * current winning streak. It also moves them to and from a ByteBuffer, where bytesRead reads the
 * fields in the same order that bytesWrite writes them. totalArriveArmyNums is neither written nor
 * read, so it only counts arrivals seen by this object.
 */
using UnityEngine;

public class PlayerEntry
{
		private long playerId = 0;
		private int arriveArmyNums = 0;
		private int gotoArmyNums = 0;
		private int totalArriveArmyNums = 0;
		private int loseArmyNums = 0;
		
		private int winNums = 0;
		private int loseNums = 0;
		
		private int winningStreak = 0;
		
		public PlayerEntry ()
		{
		}
		
		public PlayerEntry (long playerId)
		{
				this.playerId = playerId;
		}

		public void incrGotoArmyNums ()
		{
				gotoArmyNums++;
		}
	
		/// <summary>
		/// An arrival moves one army from "going" to "arrived" and bumps the running total. Going 2
		/// and arrived 0 become going 1, arrived 1, total 1.
		/// </summary>
		public void incrArriveArmyNums ()
		{
				gotoArmyNums--;
				arriveArmyNums++;
		
				totalArriveArmyNums++;
		}

		public void decrArriveArmyNums ()
		{
				arriveArmyNums--;
		}

		/// <summary>
		/// A win extends the streak; incrLoseNums resets it to 0 and also counts a lost army.
		/// </summary>
		public void incrWinNums ()
		{
				winNums++;
		
				winningStreak++;
		}
		
		public void incrLoseNums ()
		{
				loseNums++;
				loseArmyNums++;
		
				winningStreak = 0;
		}
		

		public long getPlayerId ()
		{
				return this.playerId;
		}
		
		public int getWinningStreak ()
		{
				return this.winningStreak;
		}
		
		public int getWinNum ()
		{
				return this.winNums;	
		}
		
		public int getLostNum ()
		{
				return this.loseNums;
		}
		
		public int getArrivedArmyNums ()
		{
				return this.arriveArmyNums;
		}
		
		public int getTotalArriveArmyNums ()
		{
				return this.totalArriveArmyNums;
		}

		public int getGotoArmyNums ()
		{
				return this.gotoArmyNums;
		}

		public int getLoseArmyNums ()
		{
				return this.loseArmyNums;
		}
		
		/// <summary>
		/// Layout: a long player id followed by six ints.
		/// </summary>
		public void bytesWrite (ByteBuffer data)
		{
				data.writeLong (playerId);
				data.writeInt (arriveArmyNums);
				data.writeInt (gotoArmyNums);
				data.writeInt (loseArmyNums);
		
				data.writeInt (winNums);
				data.writeInt (loseNums);
		
				data.writeInt (winningStreak);
		
		}
		
		/// <summary>
		/// Returns this so the call can be used as an expression.
		/// </summary>
		public object bytesRead (ByteBuffer data)
		{
				playerId = data.readLong ();
				arriveArmyNums = data.readInt ();
				gotoArmyNums = data.readInt ();
				loseArmyNums = data.readInt ();
		
				winNums = data.readInt ();
				loseNums = data.readInt ();
		
				winningStreak = data.readInt ();
		
				return this;
		}
		
		
}
