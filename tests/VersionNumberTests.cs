/*
 * Checks version parsing, dev-flag reading, ordering, major and minor update checks, and equality,
 * hashing and null handling that ignore the dev flag.
 */
using Xunit;

public class VersionNumberTests : TestScene
{
	[Fact]
	public void ParsesDropsLeadingZerosAndReadsDevFlag()
	{
		PTVersionNumber a = PTVersionNumber.ConvertFromString("0.0.6.1");
		Assert.Equal("6.1.0.0", a.ToString());
		PTVersionNumber b = PTVersionNumber.ConvertFromString("0.1.2.3");
		Assert.Equal("1.2.3.0", b.ToString());
		PTVersionNumber dev = PTVersionNumber.ConvertFromString("1.2.3.4dev");
		// The "dev" suffix sets the flag and does not show in ToString.
		Assert.Equal("1.2.3.4", dev.ToString());
		Assert.True(dev.IsDevBuild());
		Assert.Equal("1.0.0.0", PTVersionNumber.GetCurrentVersionNumber().ToString());
	}

	[Fact]
	public void ComparesClassifiesUpdatesAndEqualsWhateverTheDevFlag()
	{
		PTVersionNumber v123 = PTVersionNumber.ConvertFromString("1.2.3.4");
		PTVersionNumber v124 = PTVersionNumber.ConvertFromString("1.2.4.0");
		PTVersionNumber v130 = PTVersionNumber.ConvertFromString("1.3.0.0");
		Assert.True(v124 > v123);
		Assert.True(v123 < v130);
		Assert.False(v123 > PTVersionNumber.ConvertFromString("1.2.3.4"));
		// A change in the second part (1.2 to 1.3) counts as major here; a change only in the
		// third part (3 to 4) counts as minor.
		Assert.True(PTVersionNumber.IsMajorUpdate(v130, v124));
		Assert.False(PTVersionNumber.IsMinorUpdate(v130, v124));
		Assert.True(PTVersionNumber.IsMinorUpdate(v124, v123));
		Assert.False(PTVersionNumber.IsMajorUpdate(v124, v123));
		Assert.False(PTVersionNumber.IsMajorUpdate(v123, v130));

		PTVersionNumber dev = new PTVersionNumber(1, 2, 3, 4, true);
		// Equal numbers with different dev flags compare equal and share a hash code.
		Assert.True(v123.Equals(dev));
		Assert.Equal(v123.GetHashCode(), dev.GetHashCode());
		Assert.False(v123.Equals(null));
		Assert.False(v123 == null);
		Assert.True(null != v123);
		// The operators accept null on either side.
		Assert.True((PTVersionNumber)null == null);
	}
}
