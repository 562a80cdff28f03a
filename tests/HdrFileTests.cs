using System.Collections;
using System.IO;
using File = System.IO.File;
using MeldeNex.InfFiles.Core;
using Xunit;
using static MeldeNex.InfWorkshop.Tests.SampleFiles;

namespace MeldeNex.InfWorkshop.Tests
{
	public class HdrFileTests
	{
		[Fact]
		public void EventGroupsOfTheHdrFileReadTheDatFile()
		{
			string aBase = Path.Combine(NewFolder(), "a");
			File.WriteAllBytes(aBase + ".hdr", Bytes(EventGroupBody(4), EventGroupBody(2)));
			// The DAT holds values for both groups, 4 events then 2, in the same order as the HDR
			// bodies.
			File.WriteAllBytes(aBase + ".dat", Bytes(DatValues(4), DatValues(2)));

			Sample aSample = new Sample(aBase + ".hdr", Parser());

			// Only the HDR and DAT exist, so the Sample has no INF file.
			Assert.False(aSample.HasInfFile);
			Assert.False(aSample.HdrFileIsBad);
			Assert.Equal(new ArrayList { "WBC", "WBC" }, aSample.EventGroupDescriptions);
			Assert.Equal(new double[] { 4, 400, 401 }, aSample.GetEventGroupDataAsDoubles(0)[3]);
			Assert.Equal(new double[] { 2, 200, 201 }, aSample.GetEventGroupDataAsDoubles(1)[1]);
			// Each event-group body lists 9 fields, so two bodies give 18.
			Assert.Equal(18, aSample.GetHdrFieldDescriptions().Count);
			Assert.Equal("", aSample.DatErrorDescription);
		}

		[Fact]
		public void DatFileOfTheWrongSizeIsDescribed()
		{
			string aBase = Path.Combine(NewFolder(), "a");
			File.WriteAllBytes(aBase + ".hdr", Bytes(EventGroupBody(4), EventGroupBody(4)));
			File.WriteAllBytes(aBase + ".dat", DatValues(4));
			// Two groups of 4 events call for 32 bytes, but only one group's 16 bytes were
			// written.
			Assert.Equal("Actual size 16 record 14 calculated size = 32", new Sample(aBase + ".dat", Parser()).DatErrorDescription);

			// A body with no events builds no event group, so no data is expected.
			File.WriteAllBytes(aBase + ".hdr", EventGroupBody(0));
			Sample aSample = new Sample(aBase + ".dat", Parser());
			// With no event group, the expected DAT size is 0, while the file still holds 16
			// bytes.
			Assert.Equal("Actual size 16 record 14 calculated size = 0", aSample.DatErrorDescription);
			Assert.False(aSample.HdrFileIsBad);
			// The DAT file is closed again, so it can be written.
			File.WriteAllBytes(aBase + ".dat", DatValues(4));
		}

		[Fact]
		public void BadHdrFileIsMarkedAndStillListsItsFields()
		{
			string anInf = Write(NewFolder(), "a");
			string aHdr = Path.ChangeExtension(anInf, ".hdr");
			File.WriteAllBytes(aHdr, EventGroupBody(1000));
			// Only the HDR remains, so it is read without an INF.
			File.Delete(anInf);

			Sample aSample = new Sample(aHdr, Parser());

			Assert.True(aSample.HdrFileIsBad);
			ArrayList aFields = aSample.GetHdrFieldDescriptions();
			// The 9 fields are still listed although the body is marked bad.
			Assert.Equal(9, aFields.Count);
			Assert.Equal("Total_events = 1000", aFields[2]);

			// With the INF file, the DAT file is still read through its event groups.
			Write(Path.GetDirectoryName(anInf), "a");
			// Written after Write, so this 1000-event body is the one that is read.
			File.WriteAllBytes(aHdr, EventGroupBody(1000));
			Assert.Equal(new ArrayList { "WBC" }, new Sample(anInf, Parser()).EventGroupDescriptions);

			// A sound body followed by 10 extra bytes is enough to mark the HDR file bad.
			File.WriteAllBytes(aHdr, Bytes(EventGroupBody(4), new byte[10]));
			aSample = new Sample(anInf, Parser());
			Assert.True(aSample.HdrFileIsBad);
			Assert.Equal(9, aSample.GetHdrFieldDescriptions().Count);
		}
	}
}
