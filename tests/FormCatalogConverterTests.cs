/*
 * Tests the catalog converter by driving its shown form as a user would and comparing the written
 * files with expected lines. xUnit builds a new instance for each test, so the constructor clears
 * the output folder and deletes the database, and Dispose closes the form. Krakow mode reads a
 * text file, while the Paschke and Predpovedi modes read the database that MakeDatabase builds
 * through the sqlite3 tool. Output files sit beside the input, named after it: in.txt yields
 * inpaschke.dat, inerrorpaschke.txt and incatalog.dat.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace CatalogConverter.Tests
{
    public class FormCatalogConverterTests : IDisposable
    {
        /// <summary>
        /// A fresh form per test instance, so no control state carries over between tests.
        /// </summary>
        private FormCatalogConverter form = new FormCatalogConverter();
        private String folder = Path.Combine(Path.GetTempPath(), "CatalogConverterTests");
        /// <summary>
        /// The form's database modes read this path, so tests must create it here before expecting
        /// DONE.
        /// </summary>
        private String database = Path.Combine(Application.StartupPath, "db", "Paschke.accdb");
        /// <summary>
        /// First line expected in every .dat output, before the star lines.
        /// </summary>
        private const String Header = " NAZEV        TYP BODY RA2000   DE2000  M0          PER          MAX   PRIM  SEK   OB ZDROJ                 VD   MD   MAPA     ATRAKTIV   POZNAMKA        GSC         ZMENA ";

        public FormCatalogConverterTests()
        {
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
            Directory.CreateDirectory(folder);
            // Removing the database makes each test start without one;
            // MissingDatabaseShowsErrorAndFormStaysUsable depends on that.
            if (File.Exists(database)) File.Delete(database);
            form.Show();
        }

        public void Dispose()
        {
            form.Dispose();
        }

        // Drives the shown form as a user does: input file, option, Generate !; returns the status label.
        private String Generate(String input, String option)
        {
            // The culture is set on each call because the conversion's number parsing and
            // formatting run on this thread during the click.
            CultureInfo czech = new CultureInfo("cs-CZ");
            czech.NumberFormat.NaNSymbol = "NaN"; // as on Windows: Mono's cs-CZ has none, so there "" reads as NaN
            Thread.CurrentThread.CurrentCulture = czech;
            form.Controls["textBoxInput"].Text = input;
            ((RadioButton)form.Controls[option]).Checked = true;
            ((Button)form.Controls["buttonGenerate"]).PerformClick();
            // The label reads "Status: DONE !" on success and "Status: ERROR !" on failure.
            return form.Controls["labelStatus"].Text;
        }

        // db/Paschke.accdb beside the test from the shipped schema, with the test's own stars.
        private void MakeDatabase()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(database));
            // The sqlite3 tool is started by name without the shell, so it must be found on the
            // path; its only argument is the database file.
            ProcessStartInfo info = new ProcessStartInfo("sqlite3", database);
            info.UseShellExecute = false;
            info.RedirectStandardInput = true;
            using (Process sqlite = Process.Start(info))
            {
                sqlite.StandardInput.WriteLine(File.ReadAllText(Path.Combine(Application.StartupPath, "Paschke.sql")));
                // The rows cover the cases the Paschke test checks: V471 Cas has a primary and a
                // secondary element, ZZ Lyr has elements but no BRIGHT row, Her XX has a NULL
                // date, and YY Cep has a NULL period column and only a primary element.
                sqlite.StandardInput.WriteLine(@"DELETE FROM IDENTIF; DELETE FROM BRIGHT; DELETE FROM ELEMENT;
INSERT INTO IDENTIF VALUES ('Cas', 'V471', 0, 50, 8.75, '+', 56, 49, 12.5, 'EA, DM', 3645.01234, 'a b', '2005-01-01');
INSERT INTO IDENTIF VALUES ('Lyr', 'ZZ', 18, 5, 1.5, '-', 7, 2, 3, 'DSCT', 12.5, '', '2006-02-03');
INSERT INTO IDENTIF VALUES ('Her', 'XX', 17, 0, 0, '+', 10, 0, 0, 'EW', 1, '', NULL);
INSERT INTO IDENTIF VALUES ('Cep', 'YY', 21, 30, NULL, '+', 60, 10, 5, 'EC', NULL, '', '2005-01-01');
INSERT INTO BRIGHT VALUES ('Cas', 'V471', 8.97, 9.83, 9.04, 95, 0, '2005-01-01');
INSERT INTO BRIGHT VALUES ('Her', 'XX', 10, 11, 10.5, 0, 0, '2005-01-01');
INSERT INTO BRIGHT VALUES ('Cep', 'YY', 9.5, 10.1, 10, 0, 0, '2005-01-01');
INSERT INTO ELEMENT VALUES ('Cas', 'V471', 'p', 52500.5213, 0.62892984, 'Kreiner, 2004', 'c,d', '2005-01-01');
INSERT INTO ELEMENT VALUES ('Cas', 'V471', 's', 52500.8358, 0.62892984, 'Kreiner 2004', '', '2005-01-01');
INSERT INTO ELEMENT VALUES ('Lyr', 'ZZ', 'r', 45000.25, 1.2345678901, '', 'x', '2005-01-01');
INSERT INTO ELEMENT VALUES ('Lyr', 'ZZ', 's', 45000.85, 1.2345678901, '', '', '2005-01-01');
INSERT INTO ELEMENT VALUES ('Her', 'XX', 'p', 50000.1, 0.4, 'GCVS', '', '2005-01-01');
INSERT INTO ELEMENT VALUES ('Cep', 'YY', 'p', 50000.1, 0.4, 'GCVS', '', '2005-01-01');");
                // Closing standard input ends the sqlite3 session; without it WaitForExit would
                // wait forever.
                sqlite.StandardInput.Close();
                sqlite.WaitForExit();
            }
        }

        [Fact]
        public void KrakowWritesOneLinePerStar()
        {
            String input = Path.Combine(folder, "krakow.txt");
            // Sixteen leading lines are skipped by the reader, then each star takes two lines:
            // names and magnitudes, then coordinates and elements.
            String[] lines = new String[20];
            for (int i = 0; i < 16; i++) lines[i] = "header " + i;
            lines[16] = "RT   And      8.97   V   9.83   9.04  V".PadRight(47) + "PRI";
            lines[17] = "23 11 10.1  +53 01 33  1 2 3 0.628929840 2452500.5213";
            lines[18] = "AB   And      9.49   V  10.46  10.33  V".PadRight(47) + "SEC";
            lines[19] = "23 11 32.1  +36 53 35  1 2 3 0.331891200 2452500.4010";
            File.WriteAllLines(input, lines);
            // A star marked SEC is written with a colon between name and constellation, so AB And
            // becomes "AB:And"; the period is padded from 0.628929840 to 0.6289298400.
            Assert.Equal("Status: DONE !", Generate(input, "radioButtonKrakow"));
            Assert.Equal(new String[] {
                Header,
                " RT And       10    10 231110.1 +530133 2452500.520 0.6289298400  8.97  9.83  9.04 V  TIDAK                 EB   0.0  PROSPER  ",
                " AB:And       10    10 231132.1 +365335 2452500.400 0.3318912000  9.49 10.46 10.33 V  TIDAK                 EB   0.0  PROSPER  " },
                File.ReadAllLines(Path.Combine(folder, "krakow1.dat")));
            // A star cut short: the stars before it are kept and the failure is shown.
            lines[19] = "23 11 32.1";
            File.WriteAllLines(Path.Combine(folder, "cut.txt"), lines);
            Assert.Equal("Status: ERROR !", Generate(Path.Combine(folder, "cut.txt"), "radioButtonKrakow"));
            // Only the first star's line survives, identical to the first star line of the
            // complete run.
            Assert.Equal(new String[] { Header, File.ReadAllLines(Path.Combine(folder, "krakow1.dat"))[1] }, File.ReadAllLines(Path.Combine(folder, "cut1.dat")));
        }

        [Fact]
        public void PaschkeWritesEachElementAndNamesStarsWithoutBright()
        {
            MakeDatabase();
            String input = Path.Combine(folder, "in.txt");
            Assert.Equal("Status: DONE !", Generate(input, "radioButtonPaschke"));
            // The age column depends on the current year, so the expected text is computed when
            // the test runs.
            String v471 = (DateTime.Now.Year - 2002).ToString().PadLeft(4) + " 005008.7 +564912 ";
            String zz = (DateTime.Now.Year - 1982).ToString().PadLeft(4) + " 180501.5 -070203 ";
            // Her XX is expected to be absent; ZZ Lyr, lacking BRIGHT data, gets 99.90 for each
            // magnitude.
            Assert.Equal(new String[] {
                Header,
                " V471 Cas     EA  " + v471 + "52500.52130 0.6289298400  8.97  9.83  9.04 V  Kreiner, 2004         1.43 0.0  PROSPER                             03645.01234      ",
                " V471:Cas     EA  " + v471 + "52500.83580 0.6289298400  8.97  9.83  9.04 V  Kreiner 2004          1.43 0.0  PROSPER                             03645.01234      ",
                " ZZ Lyr       DST " + zz + "45000.25000 1.2345678900 99.90 99.90 99.90 V                        0    0.0  PROSPER             r--x            00012.50000      ",
                " ZZ:Lyr       DST " + zz + "45000.85000 1.2345678900 99.90 99.90 99.90 V                        0    0.0  PROSPER                             00012.50000      ",
                " YY Cep       EC  " + (DateTime.Now.Year - 1995).ToString().PadLeft(4) + " 213000.0 +601005 50000.10000 0.4000000000  9.50 10.10 10.00 V  GCVS                  B    0.0  PROSPER                             00000.00000      " },
                File.ReadAllLines(Path.Combine(folder, "inpaschke.dat")));
            // The missing BRIGHT row is also logged by name in the error file.
            Assert.Equal(new String[] { "No results found in BRIGHT for ZZ Lyr" }, File.ReadAllLines(Path.Combine(folder, "inerrorpaschke.txt")));
        }

        [Fact]
        public void PredpovediWritesPrimaryElementsWithSecondaryEpoch()
        {
            MakeDatabase();
            String input = Path.Combine(folder, "in.txt");
            Assert.Equal("Status: DONE !", Generate(input, "radioButtonPredpovedi"));
            // One line per star with the primary epoch in HJD0P and the secondary in HJD0S, or 0
            // when there is none; commas and spaces in the type and notes become underscores, so
            // "EA, DM" becomes EA__DM, and an empty source becomes "none".
            Assert.Equal(new String[] {
                "DESIGNATION,RA,DEC,PERIOD,HJD0P,HJD0S,MAX,MIN/AMP,TYPE,OBS,NOTE",
                "V471 Cas,00:50:8.75,+56:49:12.5,0.62892984,52500.5213,52500.8358,8.97,9.83,EA__DM,2,Kreiner__2004_a_b_c_d",
                "ZZ Lyr,18:05:1.5,-07:02:3,1.2345678901,45000.25,45000.85,99.9,99.9,DSCT,2,none__x",
                "YY Cep,21:30:0,+60:10:5,0.4,50000.1,0,9.5,10.1,EC,2,GCVS__" },
                File.ReadAllLines(Path.Combine(folder, "incatalog.dat")));
        }

        [Fact]
        public void MissingDatabaseShowsErrorAndFormStaysUsable()
        {
            String input = Path.Combine(folder, "in.txt");
            // Both database modes fail while the file is missing, and the next two calls show that
            // the same form recovers once it exists.
            Assert.Equal("Status: ERROR !", Generate(input, "radioButtonPaschke"));
            Assert.Equal("Status: ERROR !", Generate(input, "radioButtonPredpovedi"));
            MakeDatabase();
            Assert.Equal("Status: DONE !", Generate(input, "radioButtonPaschke"));
            Assert.Equal("Status: DONE !", Generate(input, "radioButtonPredpovedi"));
        }
    }
}
