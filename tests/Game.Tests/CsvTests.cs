/*
 * Tests the CSV tables. Each test writes CSV files into a new temporary folder and points
 * Engine.ResourcesFolder at that folder. It registers PRouletteCsv parsers with GCSVManager, loads
 * them, and draws rows with GetRandom under a fixed seed. The original ResourcesFolder is put back
 * in finally, so later tests read the normal resources. The asserts pin down four behaviours:
 * ratios are running totals of Prob, quoted cells and CRLF or blank lines parse, a roll past the
 * last ratio lands on the first row, and the parameterless Load works through the registered
 * tables.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The tables: GCSVManager loading parsers from Resources, and PRouletteCsv's draw.</summary>
public class CsvTests
{
    static string Resources(params (string file, string text)[] files)
    {
        // The GUID in the folder name keeps each test's files apart. The subfolder, such as Csv,
        // is created before each file is written under it.
        string dir = Path.Combine(Path.GetTempPath(), "game-res-" + System.Guid.NewGuid().ToString("N"));
        foreach ((string file, string text) f in files)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(dir, f.file)));
            File.WriteAllText(Path.Combine(dir, f.file), f.text);
        }
        return dir;
    }

    /// <summary>
    /// This header is shared by every table here. Each data row needs nine commas to fill its ten
    /// columns.
    /// </summary>
    const string Header = "Goods,Qty,Prob,Ani,KR,EN,JP,CN,BR,THAI\n";

    [Fact]
    public void RouletteRatiosAreRunningTotalsAndEveryRowCanBeDrawn()
    {
        string saved = Engine.ResourcesFolder;
        try
        {
            // The three rows have Prob 10, 30 and 60. The second row has a quoted cell that
            // contains a comma and ends in CRLF. It is followed by an empty line that must not
            // become a row.
            Engine.ResourcesFolder = Resources(("Csv/Roulette.csv", Header +
                "딸기,5,10,Ani-1,딸기,Berry,,,,\n하트,1,30,Ani-2,하트,\"Heart, big\",,,,\r\n\n폭탄,1,60,Ani-3,폭탄,Bomb,,,,\n"));
            GCSVManager csv = new GCSVManager();
            PRouletteCsv roulette = new PRouletteCsv();
            csv.Add(roulette, "Csv/Roulette");
            csv.Load(roulette);
            // The ratio asserts below expect this second Load to leave the same three rows.
            csv.Load(roulette);

            Engine.Seed(7);
            System.Collections.Generic.Dictionary<string, PRoulette> drawn = new System.Collections.Generic.Dictionary<string, PRoulette>();
            // With seed 7, 300 draws reach every row. The dictionary is keyed by ani, so it keeps
            // one entry per row.
            for (int i = 0; i < 300; ++i) { PRoulette r = roulette.GetRandom(); drawn[r.ani] = r; }

            Assert.Equal(3, drawn.Count);
            // The ratio is the running total of Prob: 10, then 10+30=40, then 40+60=100.
            Assert.Equal(10f, drawn["Ani-1"].ratio);
            Assert.Equal(40f, drawn["Ani-2"].ratio);
            Assert.Equal(100f, drawn["Ani-3"].ratio);
            Assert.Equal(PItemManager.E_TYPE.Berry, drawn["Ani-1"].type);
            Assert.Equal("Heart, big", drawn["Ani-2"].en);
        }
        finally { Engine.ResourcesFolder = saved; }
    }

    [Fact]
    public void ARollPastTheLastRatioFallsThroughToTheFirstRow()
    {
        string saved = Engine.ResourcesFolder;
        try
        {
            // Both rows have Prob 0, so both ratios are 0 and any roll lies past the last ratio.
            Engine.ResourcesFolder = Resources(("Csv/Roulette.csv", Header + "꽝,0,0,First,,,,,,\n유니콘,1,0,Second,,,,,,\n"));
            GCSVManager csv = new GCSVManager();
            PRouletteCsv roulette = new PRouletteCsv();
            csv.Add(roulette, "Csv/Roulette");
            csv.Load(roulette);

            Engine.Seed(1);
            for (int i = 0; i < 20; ++i) Assert.Equal("First", roulette.GetRandom().ani);
            // The fallback row keeps its own parsed type, E_TYPE.Total for its Goods cell.
            Assert.Equal(PItemManager.E_TYPE.Total, roulette.GetRandom().type);
        }
        finally { Engine.ResourcesFolder = saved; }
    }

    [Fact]
    public void LoadStepsThroughTheRegisteredTablesOnce()
    {
        string saved = Engine.ResourcesFolder;
        try
        {
            Engine.ResourcesFolder = Resources(("Csv/A.csv", Header + "딸기,5,100,A,,,,,,\n"), ("Csv/B.csv", Header + "하트,1,100,B,,,,,,\n"));
            GCSVManager csv = new GCSVManager();
            PRouletteCsv a = new PRouletteCsv(), b = new PRouletteCsv(), unknown = new PRouletteCsv();
            // Loading a parser that was never registered does not throw here. The parser stays
            // empty, which is why its GetRandom throws below.
            csv.Load(unknown);
            csv.Add(a, "Csv/A");
            csv.Add(b, "Csv/B");
            csv.Load(b);

            // The first parameterless Load returns true and the next returns false. B was already
            // loaded by name, so one step finishes the registered tables.
            Assert.True(csv.Load());
            Assert.False(csv.Load());
            Assert.Equal("A", a.GetRandom().ani);
            Assert.Equal("B", b.GetRandom().ani);
            Assert.Throws<System.ArgumentOutOfRangeException>(() => unknown.GetRandom());
        }
        finally { Engine.ResourcesFolder = saved; }
    }
}
