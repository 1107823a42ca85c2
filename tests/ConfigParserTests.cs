/*
 * Checks that ConfigParser reads an ini-style file into database sections, takes the default
 * database from the [Settings] section, and throws when the file is missing. Each test writes its
 * text to a new temporary file through Parse and builds the parser on that path, so nothing
 * carries over between tests.
 */
extern alias ExcelAddIn;

using System.IO;
using ExcelAddIn::BeldaTor;
using Xunit;

public class ConfigParserTests
{
    private static ConfigParser Parse(string text)
    {
        string path = Path.GetTempFileName();
        File.WriteAllText(path, text);
        return new ConfigParser(path);
    }

    [Fact]
    public void SectionsHoldTheirKeysUntilSettings()
    {
        ConfigParser config = Parse(
            "[Database1]\nServerName = srv1\nDatabase = base1\nIntegratedLogin=1\n\n" +
            "[Database2]\nServerName=srv2\nDatabase=base2\nIntegratedLogin=true\nLogId=jdoe\nLogPass=a=b\n" +
            "[Settings]\nServerName=other\nDataBase=DATABASE2\n");

        // Only the two [DatabaseN] sections count as databases; [Settings] adds no entry, though
        // its ServerName line follows them.
        Assert.Equal(2, config.Databases.Count);
        Assert.Equal("Database1", config.Databases[0].SectionName);
        Assert.Equal("srv1", config.Databases[0].ServerName);
        Assert.Equal("base1", config.Databases[0].Database);
        Assert.True(config.Databases[0].IntegratedLogin);
        // Only "1" turns integrated login on; a value may hold '='.
        Assert.False(config.Databases[1].IntegratedLogin);
        Assert.Equal("jdoe", config.Databases[1].LogId);
        Assert.Equal("a=b", config.Databases[1].LogPass);
        // The keys under [Settings] belong to no section, and DataBase= names the default.
        Assert.Equal("srv2", config.Databases[1].ServerName);
        // DataBase=DATABASE2 selects the section named Database2, so this passes only if the
        // section name is matched without regard to case.
        Assert.Same(config.Databases[1], config.DefaultDatabase);
        // The default server name is srv2, taken from the default database, not the
        // ServerName=other line written under [Settings].
        Assert.Equal("srv2", config.DefaultServerName);
    }

    [Fact]
    public void LastSectionWithoutSettingsIsKeptAndNoDefaultMatchesNothing()
    {
        ConfigParser config = Parse("[Database1]\nServerName=srv1\nDatabase=base1\n");

        Assert.Single(config.Databases);
        Assert.Equal("srv1", config.Databases[0].ServerName);
        // With no [Settings] section, both defaults stay null, and IsServerAvailable reports
        // false.
        Assert.Null(config.DefaultDatabase);
        Assert.Null(config.DefaultServerName);
        Assert.False(config.IsServerAvailable());
    }

    [Fact]
    public void MissingFileThrows()
    {
        Assert.Throws<FileNotFoundException>(() => new ConfigParser(Path.Combine(Path.GetTempPath(), "no-such-config.ini")));
    }
}
