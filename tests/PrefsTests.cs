// The byte format of the game's and the bug reporter's prefs files.
using System.Collections.Generic;
using System.IO;
using Vanadium;
using Xunit;

public class PrefsTests {
    /// <summary>
    /// One value of each kind the round trips check, including null and a non-ASCII string; each
    /// must come back equal and in the same order.
    /// </summary>
    static readonly object[] Values = { null, 7, "Птица", 1.5f, true };

    // Saved: Quality (int), Volume (float), Name (string), Language (int); the last entry's type byte is then spoiled.
    static void SpoilLast(string file) {
        byte[] data = File.ReadAllBytes(file);
        // The offset is the written sum, 39. Writing 9 there gives the loader a type it does not
        // know, and the tests expect loading to stop at that entry with the earlier keys kept.
        data[9 + 9 + 4 + 1 + 2 + 10 + 4] = 9;
        File.WriteAllBytes(file, data);
    }

    [Fact]
    public void PunkPlayerPrefsKeepEachTypeAndStopAtAnUnknownOne() => Fresh.Run(() => {
        var data = new List<byte>();
        // Every value is appended to one shared buffer, so the reads below also check that each
        // entry ends where the next begins.
        foreach (object value in Values) PunkPlayerPrefs.SaveObjToBytes(data, value);
        int index = 0;
        foreach (object value in Values) {
            Assert.True(PunkPlayerPrefs.BytesToObject(data.ToArray(), out object read, ref index));
            Assert.Equal(value, read);
        }
        // The reader must consume exactly the written bytes, so the index ends at the buffer's
        // length with nothing left over.
        Assert.Equal(data.Count, index);

        PunkPlayerPrefs.SetInt("Quality", 2);
        PunkPlayerPrefs.SetFloat("Volume", 0.5f);
        PunkPlayerPrefs.SetString("Name", "Птица");
        PunkPlayerPrefs.SetInt("Language", 1);
        PunkPlayerPrefs.Save();
    }, () => SpoilLast(PunkPlayerPrefs.FileName), () => {
        PunkPlayerPrefs.LoadPunkPlayerPrefs();
        Assert.Equal(2, PunkPlayerPrefs.GetInt("Quality"));
        Assert.Equal(0.5f, PunkPlayerPrefs.GetFloat("Volume"));
        Assert.Equal("Птица", PunkPlayerPrefs.GetString("Name", null));
        // Language's entry carries the spoiled type byte, so it is dropped while the three entries
        // before it load normally.
        Assert.False(PunkPlayerPrefs.HasKey("Language"));
    });

    [Fact]
    public void VPrefsKeepEachTypeAndStopAtAnUnknownOne() => Fresh.Run(() => {
        var data = new List<byte>();
        foreach (object value in Values) VPrefs.SaveObjToBytes(data, value);
        int index = 0;
        foreach (object value in Values) {
            Assert.True(VPrefs.BytesToObject(data.ToArray(), out object read, ref index));
            Assert.Equal(value, read);
        }
        data.Clear();
        // A 20000-character string checks that long text round-trips at its full length.
        VPrefs.SaveObjToBytes(data, new string('x', 20000));
        index = 0;
        Assert.True(VPrefs.BytesToObject(data.ToArray(), out object longText, ref index));
        Assert.Equal(20000, ((string)longText).Length);

        VPrefs.SetInt("Quality", 2);
        VPrefs.SetFloat("Volume", 0.5f);
        VPrefs.SetString("Name", "Птица");
        VPrefs.SetInt("Language", 1);
        VPrefs.Save();
    }, () => SpoilLast(VPrefs.FileName), () => {
        VPrefs.LoadVPrefs();
        Assert.Equal(2, VPrefs.GetInt("Quality"));
        Assert.Equal(0.5f, VPrefs.GetFloat("Volume"));
        Assert.Equal("Птица", VPrefs.GetString("Name", null));
        Assert.False(VPrefs.HasKey("Language"));
    }, () => File.WriteAllBytes(VPrefs.FileName, File.ReadAllBytes(VPrefs.FileName)[..15]), () => {
        VPrefs.LoadVPrefs(); // cut inside Volume's float
        Assert.Equal(2, VPrefs.GetInt("Quality"));
        // Quality was read in full before the cut, so it stays, while Volume is missing rather
        // than half-read.
        Assert.False(VPrefs.HasKey("Volume"));
    });
}
