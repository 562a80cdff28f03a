/*
 * Builds a sample with the shared writer, appends unusual records to its .inf, and checks how
 * Sample decodes records, fields, CRCs and the linked .dat and .hdr data through the shipped
 * Inf.xml.
 */
using System.Collections;
using System.IO;
using File = System.IO.File;
using MeldeNex.InfFiles.Core;
using Xunit;
using static MeldeNex.InfWorkshop.Tests.SampleFiles;

namespace MeldeNex.InfWorkshop.Tests
{
	public class SampleTests
	{
		[Fact]
		public void OpensAGeneratedSampleWithTheShippedLayout()
		{
			string aFolder = NewFolder();
			string anInf = Write(aFolder, "a");
			// A record 1 longer than its layout, a bad CRC, an unknown record 99 and a negative
			// record (temporary data) follow.
			File.WriteAllBytes(anInf, Bytes(File.ReadAllBytes(anInf),
				Record(1, Bytes(SampleInformation("LONGER", 1), new byte[4])),
				Record(2, Histogram(), false),
				Record(99, new byte[4]),
				Record(-1, Bytes(Text("SPEC", 16), (byte)1, (byte)2, (byte)3))));

			// Record indexes below follow file order: 0 to 3 are records 10, 1, 2 and 14 from
			// Write, and 4 to 7 are the appended 1, 2, 99 and -1.
			Sample aSample = new Sample(anInf, Parser());

			Assert.Equal(new ArrayList { 10, 1, 2, 14, 1, 2, 99, -1 }, aSample.RecordNumbers);
			// Record 10's body is byte 0, short 3, then shorts 5, -2 and 7, which give the element
			// type, the count and the value array.
			Assert.Equal(new ArrayList { "Element_type = 0 (Short values)", "Structures_used = 3", "Values: Array" }, aSample.GetInfFieldDescriptions(0));
			Assert.Equal(new ArrayList { (short)5, (short)-2, (short)7 }, (ArrayList)aSample.GetInfField(0, 2).Value);
			ArrayList aDescriptions = aSample.GetInfFieldDescriptions(1);
			Assert.Equal("Mode = 0 (Normal)", aDescriptions[2]);
			// The offset byte was written as 255 and reads back as -1, so it is decoded as signed.
			Assert.Equal("Offset = -1", aDescriptions[5]);
			Assert.Equal("Status= { Clog, Bubble }", aDescriptions[6]);
			Assert.Equal("Histogram: Array", aSample.GetInfFieldDescriptions(2)[0]);
			// The 8 header bytes (CRC, length, number, spare) plus the 16-byte id and then 2, 1, 4
			// and 4 bytes put the offset byte at 35.
			Assert.Equal(35, aSample.GetInfField(1, "Offset").Offset);

			Assert.True(aSample.GetInfRecordCRCStatus(2));
			// The longer record 1 still decodes its defined fields; here the offset byte was
			// written as 1.
			Assert.Equal("Offset = 1", aSample.GetInfFieldDescriptions(4)[5]);
			Assert.False(aSample.GetInfRecordCRCStatus(5));
			Assert.Equal("Bad CRC", aSample.GetInfRecordErrorDescription(5));
			Assert.True(aSample.GetInfRecordUndefinedStatus(6));
			Assert.Equal("Temporary Data", aSample.GetInfRecordDescription(7));
			Assert.Equal(new ArrayList { (byte)1, (byte)2, (byte)3 }, (ArrayList)aSample.GetInfField(7, 1).Value);
			// Temporary fields count their offsets from the record start, as defined ones do.
			Assert.Equal(new[] { 8, 24 }, new[] { aSample.GetInfField(7, 0).Offset, aSample.GetInfField(7, 1).Offset });

			Assert.Equal(new ArrayList { "WBC" }, aSample.EventGroupDescriptions);
			double[][] aData = aSample.GetEventGroupDataAsDoubles(0);
			// Row 3 is the fourth event: its number 4, then 100 * 4 + 0 and 100 * 4 + 1 from
			// DatValues.
			Assert.Equal(new double[] { 4, 400, 401 }, aData[3]);
			Assert.Equal(14, aSample.HdrAssociatedRecordNumber);
			Assert.Equal("", aSample.DatErrorDescription);
		}
	}
}
