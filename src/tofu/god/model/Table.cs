/*
 * Holds the state of one game table. Deserialize reads the table info, the state, the master and
 * its position, the players and the cards on the board. It then reads a tail whose layout depends
 * on info.tid.domain: xocdia, binh and phom each add their own fields, and other domains add none.
 */
using System;
using System.Collections.Generic;
using tofu.god.serialization;
using System.IO;
using UnityEngine;

namespace tofu.god.model
{
	public class Table : TofuSerializable
	{
		public const int FREE = 0;
		public const int PLAYING = 1;
		public const int ENDING = 2;
		public MatchPlayer[] players;
		public MatchPlayer master;
		public int masterPosition;
		public MatchPlayer currentPlayer;
		public int currentPlayerPosition;
		public MatchPlayer lastCast;
		public MatchPlayer lastWinner;
		public int bet;
		public int state;
		public TableInfo info =new TableInfo();
		public List<Card> board = new List<Card>();

		public int bossID;
		public int[] xocDiaArrMatchResults;
		public long[] listTongCuocs;
		public int timePlay;
		public int timeWaiting;
		public List<HandPhom> listCardCast;
		public List<HandPhom> listCardScore;
		public int currentCard;
		public int cuoclon;
		public Table ()
		{
		}
		public void Deserialize(BinaryReader input)
		{			
			// info must come first, since its tid.domain picks which extra fields follow at the
			// end.
			info = (TableInfo)SerializationUtil.deserialize (input, typeof(TableInfo));
			state = SerializationUtil.ReadInt (input);
			masterPosition = SerializationUtil.ReadInt (input);
			master = (MatchPlayer)SerializationUtil.deserialize (input, typeof(MatchPlayer));
			TofuSerializable[] arrPlayers = SerializationUtil.deserializeArray (input, typeof(MatchPlayer));
			players = new MatchPlayer[arrPlayers.Length];
			for (int i = 0; i < arrPlayers.Length; i++) {
				players [i] = (MatchPlayer)arrPlayers [i];
			}
			arrPlayers = SerializationUtil.deserializeArray (input, typeof(Card));
			// board is replaced with a new list on each call, unlike the appended lists in
			// ShopItem.
			board = new List<Card> ();
			for (int i = 0; i < arrPlayers.Length; i++) {
				board.Add( (Card)arrPlayers [i]);
			}
			// Failures while reading the domain tail are logged with their stack trace and
			// swallowed; fields already read stay set, and the rest keep their earlier values.
			try{			
			if("xocdia".Equals(info.tid.domain)){
				bossID	= SerializationUtil.ReadInt(input);
				xocDiaArrMatchResults = SerializationUtil.deserializeIntArray(input);
				listTongCuocs		 = SerializationUtil.deserializeLongArray(input);
				timePlay		 = SerializationUtil.ReadInt(input);
			}else if("binh".Equals(info.tid.domain)){
				timeWaiting		 = SerializationUtil.ReadInt(input);
			}else if("phom".Equals(info.tid.domain)){
				// For phom the tail is present only while state equals PLAYING, so state must be
				// read before this point: two HandPhom arrays, then currentCard and cuoclon.
				if(state == Table.PLAYING){
					TofuSerializable[] arrHand = SerializationUtil.deserializeArray (input, typeof(HandPhom));
					listCardCast = new List<HandPhom> ();
					for (int i = 0; i < arrHand.Length; i++) {
						listCardCast.Add( (HandPhom)arrHand [i]);
					}
					arrHand = SerializationUtil.deserializeArray (input, typeof(HandPhom));
					listCardScore = new List<HandPhom> ();
					for (int i = 0; i < arrHand.Length; i++) {
						listCardScore.Add( (HandPhom)arrHand [i]);
					}
					currentCard		 = SerializationUtil.ReadInt(input);
					cuoclon			 = SerializationUtil.ReadInt(input);
				}
			}
			}catch(Exception ex){
				Debug.LogError(ex.StackTrace);
			}
		}
		public void Serialize (BinaryWriter output)
		{
			
		}
	}
}
