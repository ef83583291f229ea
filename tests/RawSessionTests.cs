/*
 * Checks how a RawSession reads values out of its bytes, where those reads stop at the end of the
 * data, what checksum it reports, and how it and a RawSessions list are dumped.
 */
using System;
using System.Collections;
using System.Linq;
using System.Xml;
using Xunit;
using Zentevik.Obtedex.TherapyDataContainers.Base;
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardCDBlocks;

public class RawSessionTests
{
   /// <summary>
   /// The session reports the last of these ten bytes, 0xA5, as its Checksum, and the bit tests
   /// split that byte into two distinct nibbles.
   /// </summary>
   private static readonly byte[] Bytes = { 0x12, 0x34, 0x56, 0x78, 0x9A, 0xBC, 0xDE, 0xF0, 0x11, 0xA5 };

   /// <summary>
   /// Multi-byte reads take the high byte first: bytes 8 and 9 give 0x11A5, and bytes 1 to 7 give
   /// 0x3456789ABCDEF0. The 8- and 9-byte reads return new sessions, and the 9-byte one from index
   /// 1 ends on 0xA5, its checksum. extractBits counts bit 0 as least significant, so 0xA5 &amp;
   /// 0xF is 5 and (0xA5 &gt;&gt; 4) &amp; 7 is 0xA &amp; 7 = 2.
   /// </summary>
   [Fact]
   public void ReadsValuesHighByteFirst()
   {
      RawSession session = new RawSession(0, new ArrayList(Bytes));

      Assert.True(session.getByte(9, out byte b));
      Assert.Equal(0xA5, b);
      Assert.True(session.get2Byte(8, out uint two));
      Assert.Equal(0x11A5u, two);
      Assert.True(session.get7Byte(1, out ulong seven));
      Assert.Equal(0x3456789ABCDEF0ul, seven);
      Assert.True(session.get8Byte(2, out RawSession eight));
      Assert.Equal(8, eight.Data.Count);
      Assert.Equal(0x56, eight[0]);
      Assert.True(session.get9Byte(1, out RawSession nine));
      Assert.Equal(0xA5, nine.Checksum);
      Assert.Equal(0x5u, session.extractBits(9, 0, 4));
      Assert.Equal(0x2u, session.extractBits(9, 4, 3));
      Assert.Equal(0xA5, session.Checksum);
      Assert.False(session.IsEmpty);
   }

   /// <summary>
   /// Each get method answers false when any byte of the value lies outside 0 to 9; for example, a
   /// 2-byte read at 9 needs index 10. get8Byte then leaves its out value null, while the indexer
   /// throws, for reads and writes alike.
   /// </summary>
   [Fact]
   public void ReadsPastTheEndAnswerFalseAndTheIndexerThrows()
   {
      RawSession session = new RawSession(0, new ArrayList(Bytes));

      Assert.False(session.getByte(10, out byte b));
      Assert.False(session.getByte(-1, out b));
      Assert.False(session.get2Byte(9, out uint two));
      Assert.False(session.get7Byte(4, out ulong seven));
      Assert.False(session.get8Byte(3, out RawSession eight));
      Assert.Null(eight);
      Assert.False(session.get9Byte(2, out RawSession nine));
      Assert.Throws<IndexOutOfRangeException>(() => session[10]);
      Assert.Throws<IndexOutOfRangeException>(() => session[-1] = 1);
   }

   /// <summary>
   /// With no bytes the checksum is 0 rather than an exception.
   /// </summary>
   [Fact]
   public void EmptySessionHasZeroChecksum()
   {
      RawSession session = new RawSession(0, new ArrayList());

      Assert.True(session.IsEmpty);
      Assert.Equal(0, session.Checksum);
   }

   /// <summary>
   /// The Date attribute is the timestamp read as seconds since 1970 UTC, in default string form.
   /// Timestamp is 8 uppercase hex digits, and the data is each byte as two hex digits in brackets.
   /// </summary>
   [Fact]
   public void DumpWritesDateTimestampStatusAndData()
   {
      RawSession session = new RawSession(0x5F5E1000, new ArrayList(new byte[] { 0x0A, 0xFF }));

      XmlNode xml = session.ToXml(new XmlDocument());

      Assert.Equal(new DateTime(2020, 9, 13, 12, 26, 40, DateTimeKind.Utc).ToString(), xml.Attributes["Date"].Value);
      Assert.Equal("5F5E1000", xml.Attributes["Timestamp"].Value);
      Assert.Equal(SessionErrorStatus.NO_ERROR.ToString(), xml.Attributes["ErrorStatus"].Value);
      Assert.Equal("[0A][FF]", xml["Data"].Attributes["Value"].Value);
   }

   /// <summary>
   /// Removing a session that is no longer in the list does nothing and raises no error, and the
   /// Timestamp is zero-padded to 8 digits.
   /// </summary>
   [Fact]
   public void SessionsCollectionAddsRemovesEnumeratesAndDumps()
   {
      RawSession first = new RawSession(1, new ArrayList(new byte[] { 0x01 }));
      RawSession second = new RawSession(2, new ArrayList(new byte[] { 0x02 }));
      RawSessions sessions = new RawSessions(RawSessions.EventCodes.sleepTrend);
      sessions.AddSession(first);
      sessions.AddSession(second);
      sessions.RemoveSession(first);
      sessions.RemoveSession(first);

      Assert.Equal(1, sessions.Count);
      Assert.Equal(new object[] { second }, sessions.Cast<object>());
      XmlNode xml = sessions.ToXml(new XmlDocument());
      Assert.Equal("1", xml.Attributes["Count"].Value);
      Assert.Equal("00000002", xml["RawSession"].Attributes["Timestamp"].Value);
   }
}
