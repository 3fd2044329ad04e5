/*
 * Checks that MyIO reads and writes the ini file the way the Windows profile functions do. Section
 * and key names match without regard to case, spaces around = are trimmed, and a value may contain
 * =. Missing entries return the default. Writes keep an existing section's spelling and append new
 * keys and sections, and clearing removes a whole section.
 */
using System.IO;
using Xunit;

namespace HostSonar.Tests
{
	public class IniTests : Ui
	{
		[Fact]
		public void IniFileIsReadAndWrittenAsTheProfileApiDoes()
		{
			MyIO mi = new MyIO();
			Assert.Equal("none", mi.GetIniData("HOSTSONAR", "LOGSIZE", Ini, "none"));
			WriteIni("[HostSonar]", "LogSize = 5", "[127.0.0.1]", "PING_TIMEOUT=700", "TEXT=a=b");
			Assert.Equal("5", mi.GetIniData("HOSTSONAR", "LOGSIZE", Ini, "none"));
			Assert.Equal("a=b", mi.GetIniData("127.0.0.1", "TEXT", Ini, "none"));
			Assert.Equal("none", mi.GetIniData("127.0.0.1", "LOGSIZE", Ini, "none"));
			Assert.Equal("none", mi.GetIniData("127.0.0.2", "PING_TIMEOUT", Ini, "none"));

			mi.SetSaveIniFile("hostsonar", "LOGSIZE", "9", Ini);
			mi.SetSaveIniFile("HOSTSONAR", "LOGPATH", "/tmp", Ini);
			mi.SetSaveIniFile("127.0.0.2", "PING_TIMEOUT", 300, Ini);
			mi.ClearSaveIniFile("127.0.0.1", Ini);
			Assert.Equal(new[] { "[HostSonar]", "LOGSIZE=9", "LOGPATH=/tmp", "[127.0.0.2]", "PING_TIMEOUT=300" }, File.ReadAllLines(Ini));
		}
	}
}
