using System;
using System.IO;
using System.Reflection;
using File = System.IO.File;
using System.Text;
using MeldeNex.InfFiles.Core;
using MeldeNex.InfFiles.XmlParsing;

// The tests make forms; they run one at a time on one display.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace MeldeNex.InfWorkshop.Tests
{
	/// <summary>
	/// Writes sample files (.inf, .dat, .hdr) for the shipped Inf.xml into a fresh folder.
	/// </summary>
	internal static class SampleFiles
	{
		public static string LayoutPath
		{
			get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Inf.xml"); }
		}

		/// <summary>The private field theName of theObject.</summary>
		public static object Get(object theObject, string theName)
		{
			return theObject.GetType().GetField(theName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(theObject);
		}

		public static XmlParser Parser()
		{
			return new XmlParser(LayoutPath);
		}

		public static string NewFolder()
		{
			string aFolder = Path.Combine(Path.GetTempPath(), "infws-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(aFolder);
			return aFolder;
		}

		/// <summary>ASCII text padded with spaces to theLength bytes.</summary>
		public static byte[] Text(string theText, int theLength)
		{
			return Encoding.ASCII.GetBytes(theText.PadRight(theLength, ' '));
		}

		/// <summary>Joins byte arrays and boxed numbers (short, int, float, byte) in order.</summary>
		public static byte[] Bytes(params object[] theParts)
		{
			MemoryStream aStream = new MemoryStream();
			BinaryWriter aWriter = new BinaryWriter(aStream);
			foreach (object aPart in theParts)
			{
				if (aPart is byte[]) aWriter.Write((byte[])aPart);
				else if (aPart is short) aWriter.Write((short)aPart);
				else if (aPart is int) aWriter.Write((int)aPart);
				else if (aPart is float) aWriter.Write((float)aPart);
				else aWriter.Write((byte)aPart);
			}
			return aStream.ToArray();
		}

		/// <summary>An INF record: CRC, length (6 + body), number, two spare bytes, body.</summary>
		public static byte[] Record(short theNumber, byte[] theBody, bool theGoodCrc = true)
		{
			int aLength = 6 + theBody.Length;
			byte[] aRecord = Bytes((short)0, (short)aLength, theNumber, (short)0, theBody);
			byte[] aData = new byte[aLength];
			Array.Copy(aRecord, 2, aData, 0, aLength);
			int aCrc = new InfHeader(aRecord, 0, null, false).ComputeCRC(aData) + (theGoodCrc ? 0 : 1);
			BitConverter.GetBytes((short)aCrc).CopyTo(aRecord, 0);
			return aRecord;
		}

		/// <summary>The body of record 14: one event group of WBC.X and WBC.Y, 16 bits.</summary>
		public static byte[] EventGroupBody(int theTotalEvents)
		{
			return Bytes((short)2, (short)16, theTotalEvents,
				Text("WBC.X", 10), Text("WBC.Y", 10), Text("", 20),
				Text("DATA_TYPE#", 10), Text("UNIT_TYPE#", 10), Text("", 20),
				(short)1, (short)1, (short)0, (short)0,
				Text("2026-12-14 10:00:00", 20), Text("RUN1", 16), 12.2f);
		}

		public static byte[] SampleInformation(string theSampleId, byte theOffset)
		{
			return Bytes(Text(theSampleId, 16), (short)42, (byte)0, 36.5f, 4, theOffset, new byte[] { 0x00, 0x05 });
		}

		public static byte[] Histogram()
		{
			return Bytes((short)1, (short)2, (short)3, (short)4, (short)5, (short)6, (short)7, (short)8,
				Text("L1", 10), Text("L2", 10), Text("L3", 10), Text("L4", 10), 1.5f, 2.5f);
		}

		/// <summary>Event values of the group: event i, parameter j holds 100 * (i + 1) + j.</summary>
		public static byte[] DatValues(int theTotalEvents)
		{
			MemoryStream aStream = new MemoryStream();
			for (int i = 0; i < theTotalEvents; i++)
			{
				for (int j = 0; j < 2; j++)
				{
					aStream.Write(BitConverter.GetBytes((short)(100 * (i + 1) + j)), 0, 2);
				}
			}
			return aStream.ToArray();
		}

		/// <summary>
		/// Writes theName.inf (records 10, 1, 2 and 14), theName.dat (4 events) and theName.hdr
		/// in theFolder, and gives the .inf path.
		/// </summary>
		public static string Write(string theFolder, string theName, string theSampleId = "SAMPLE-0001")
		{
			string aBase = Path.Combine(theFolder, theName);
			File.WriteAllBytes(aBase + ".inf", Bytes(
				Record(10, Bytes((byte)0, (short)3, (short)5, (short)-2, (short)7)),
				Record(1, SampleInformation(theSampleId, 255)),
				Record(2, Histogram()),
				Record(14, EventGroupBody(4))));
			File.WriteAllBytes(aBase + ".dat", DatValues(4));
			File.WriteAllBytes(aBase + ".hdr", EventGroupBody(4));
			return aBase + ".inf";
		}
	}
}
