/*
 * Converts an eclipsing-binary catalog into fixed-width or comma-separated text files, either by
 * parsing a text catalog in pairs of lines or by joining the IDENTIF, BRIGHT and ELEMENT tables of
 * an Access database through OleDb. The Generate click paints a RUNNING status, dispatches on the
 * checked radio button to Krakow, Paschke or Predpovedi, and then shows DONE unless that method
 * has set the exact error text in its catch block. Each converter derives its output and error
 * file names from the path in textBoxInput and opens them for appending. Each writes a header line
 * first and echoes progress into richTextBoxOutput. ConvertFromJulian feeds the age column that
 * Paschke writes.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Linq;
using System.Data.Common;
using System.Data.OleDb;

namespace CatalogConverter
{
    public partial class FormCatalogConverter : Form
    {
        /// <summary>
        /// The designer code builds all controls here and leaves Paschke checked, so Generate runs
        /// the database conversion unless the user picks another option first.
        /// </summary>
        public FormCatalogConverter()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Lets the user pick the catalog file; the chosen full path goes into textBoxInput, which
        /// every converter reads to name its output files.
        /// </summary>
        private void buttonSelectInput_Click(object sender, EventArgs e)
        {
            // A new dialog is created on each click and is not kept, so the only state carried
            // between clicks is the text box value.
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            // The current text box value seeds the starting folder, so after one selection the
            // dialog reopens from the last chosen path.
            openFileDialog1.InitialDirectory = textBoxInput.Text;
            openFileDialog1.Title = "Open Catalog";
            openFileDialog1.DefaultExt = "txt";
            openFileDialog1.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
            // FilterIndex is 1-based, so 2 selects the All files entry and files with any
            // extension are listed at first.
            openFileDialog1.FilterIndex = 2;
            // Together with CheckPathExists, this makes the dialog refuse names that do not exist,
            // so an OK result always carries the name of an existing file.
            openFileDialog1.CheckFileExists = true;
            openFileDialog1.CheckPathExists = true;
            // On Cancel nothing changes and the previous text box value stays in use.
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                textBoxInput.Text = openFileDialog1.FileName;
                // Appended without a trailing newline; each converter replaces the whole box text
                // as soon as it writes its header, so this message does not survive a run.
                this.richTextBoxOutput.Text = this.richTextBoxOutput.Text + "Selected File: " + openFileDialog1.FileName;
            }
        }

        /// <summary>
        /// Runs one conversion synchronously on the UI thread, so the window does not process
        /// messages until the chosen method returns; the explicit Refresh calls are what let the
        /// status label repaint in between.
        /// </summary>
        private void buttonGenerate_Click(object sender, EventArgs e)
        {
            // The label text doubles as the success flag: it is set to RUNNING here and only the
            // converters' catch blocks change it to the error text.
            labelStatus.Text = "Status: RUNNING...";
            labelStatus.ForeColor = System.Drawing.Color.Red;
            // Refresh forces the red RUNNING text to paint before the long-running converter
            // blocks the thread.
            labelStatus.Refresh();
            // All three radio buttons sit directly on the form, so checking one clears the others
            // and at most one branch below can be taken.
            if (radioButtonKrakow.Checked==true)
            {
                Krakow();
            }
            else if (radioButtonPaschke.Checked==true)
            {
                Paschke();
            }
            else if (radioButtonPredpovedi.Checked == true)
            {
                Predpovedi();
            }
            else
            {
                // Replaces the box text; the status still turns to DONE afterwards because no
                // error text was set.
                this.richTextBoxOutput.Text = "No option Selected";
            }
            // This string must match the literal assigned in the catch blocks of Krakow, Paschke
            // and Predpovedi character for character; if either side changes alone, failed runs
            // will be reported as DONE.
            if (labelStatus.Text != "Status: ERROR !")
            {
                labelStatus.Text = "Status: DONE !";
                labelStatus.ForeColor = System.Drawing.Color.Green;
            }
            // Needed because the method returns straight after, and without it the final colour
            // may not show until the next paint.
            labelStatus.Refresh();
        }
        private void Krakow()
        {
            StreamWriter CatalogFileWriter = null;
            StreamReader reader = null;
            try
            {
                // For an input of dir\cat.txt the file name is cat and the folder is dir, so the
                // records go to dir\cat1.dat.
                String filename=Path.GetFileNameWithoutExtension(textBoxInput.Text);
                String foldername = Path.GetDirectoryName(textBoxInput.Text);
                String outputHlidkaFileName = Path.Combine(foldername, filename + "1.dat");
                String CatFileName = Path.Combine(foldername, filename + ".cat");
                // Append mode: running twice on the same input adds a second header and a second
                // copy of all records to the same file.
                CatalogFileWriter = new StreamWriter(outputHlidkaFileName, true);
                reader = new StreamReader(textBoxInput.Text);
                String data, txtData;
                // Same header text that Paschke writes, so both converters produce files with
                // identical column titles.
                String firstline = " NAZEV        TYP BODY RA2000   DE2000  M0          PER          MAX   PRIM  SEK   OB ZDROJ                 VD   MD   MAPA     ATRAKTIV   POZNAMKA        GSC         ZMENA ";
                // Replaces whatever the box held before, including the selected-file message.
                this.richTextBoxOutput.Text = firstline+"\n";
                CatalogFileWriter.WriteLine(firstline);
                // Counts every line read, including the first 17 that are skipped, so the
                // even-line test depends on the exact number of preamble lines in the input.
                int lineCounter = 0;
                txtData = "";
                // ReadLine returns null at end of file; an odd trailing line after the last pair
                // is read into txtData but never written.
                while ((data = reader.ReadLine())!= null)
                {
                    lineCounter++;
                    if (lineCounter > 17 && lineCounter % 2 == 0)
                    {
                        String Output = "";
                        // Splitting on an empty char array splits on whitespace, and
                        // RemoveEmptyEntries collapses runs of blanks, so the indexes below count
                        // non-blank tokens, not character columns.
                        String[] substrings = txtData.Split(new char[0], StringSplitOptions.RemoveEmptyEntries);
                        String[] substrings2 = data.Split(new char[0], StringSplitOptions.RemoveEmptyEntries);
                        Output = Output + " ";
                        String name;
                        // Characters 47 to 49 of the first line are compared with SEC; such
                        // records join the first two tokens with a colon, others with a space. A
                        // first line shorter than 50 characters makes Substring throw, which ends
                        // the run in the catch below.
                        if (txtData.Substring(47, 3) == "SEC")
                        {
                            name = substrings[0].ToString() + ":" + substrings[1].ToString();
                        }
                        else
                        {
                            name = substrings[0].ToString() + " " + substrings[1].ToString();
                        }
                        // PadRight only widens, so a name longer than 12 characters is kept whole
                        // and pushes every later column to the right.
                        name = name.PadRight(12);
                        Output = Output + name + " ";
                        // TYP and BODY are constants in this converter: TYP is 10 left-aligned in
                        // width 3 and BODY is 10 right-aligned in width 4.
                        String TYP = "10";
                        TYP = TYP.PadRight(3);
                        Output = Output + TYP;
                        Output = Output + " ";
                        String BODY = "10";
                        BODY = BODY.PadLeft(4);
                        Output = Output + BODY;
                        Output = Output + " ";
                        // RA is hhmmss.s from tokens 0 to 2 of the second line, each whole part
                        // zero-padded to two digits and the fraction copied as written. Example:
                        // tokens 5, 3 and 7.25 give 050307.25. Seconds without a decimal point
                        // make Split('.')[1] throw.
                        String RA2000 = substrings2[0].ToString().PadLeft(2, '0') + substrings2[1].ToString().PadLeft(2, '0') + substrings2[2].ToString().Split('.')[0].ToString().PadLeft(2, '0') + "." + substrings2[2].ToString().Split('.')[1].ToString().PadLeft(1, '0');
                        Output = Output + RA2000;
                        Output = Output + " ";
                        // DE is ddmmss from tokens 3 to 5 with the fraction of the seconds
                        // dropped. A sign attached to token 3 counts toward the width, so -5 stays
                        // -5 while 5 becomes 05.
                        String DE2000 = substrings2[3].ToString().PadLeft(2, '0') + substrings2[4].ToString().PadLeft(2, '0') + substrings2[5].ToString().Split('.')[0].ToString().PadLeft(2, '0');
                        Output = Output + DE2000;
                        Output = Output + " ";
                        // M0 takes token 10 cut to 10 characters and padded with '0' to 11; PER
                        // below does the same with token 9 and widths 11 and 12. Example:
                        // 2452500.1234 becomes 2452500.12 and then 2452500.120. A shorter token
                        // makes Substring throw.
                        String M0 = substrings2[10].ToString().Substring(0, 10).PadRight(11, '0');
                        Output = Output + M0;
                        Output = Output + " ";
                        String PER = substrings2[9].ToString().Substring(0, 11).PadRight(12, '0');
                        Output = Output + PER;
                        Output = Output + " ";
                        // MAX, PRIM and SEK come from tokens 2, 4 and 5 of the first line: the
                        // whole part is right-aligned to two characters and exactly the first two
                        // fraction digits are kept. Example: 11.385 gives 11.38; a fraction with
                        // fewer than two digits makes Substring(0, 2) throw before PadRight is
                        // reached.
                        String MAX = substrings[2].ToString().Split('.')[0].PadLeft(2, ' ') + "." + substrings[2].ToString().Split('.')[1].Substring(0, 2).PadRight(2, '0');
                        Output = Output + MAX;
                        Output = Output + " ";
                        String PRIM = substrings[4].ToString().Split('.')[0].PadLeft(2, ' ') + "." + substrings[4].ToString().Split('.')[1].Substring(0, 2).PadRight(2, '0');
                        Output = Output + PRIM;
                        Output = Output + " ";
                        String SEK = substrings[5].ToString().Split('.')[0].PadLeft(2, ' ') + "." + substrings[5].ToString().Split('.')[1].Substring(0, 2).PadRight(2, '0');
                        Output = Output + SEK;
                        Output = Output + " ";
                        // From OB through MAPA every column is a constant; the header columns
                        // after MAPA get no values from this method.
                        String OB = "V".PadRight(2);
                        Output = Output + OB;
                        Output = Output + " ";
                        String ZDROJ = "TIDAK".PadRight(21);
                        Output = Output + ZDROJ;
                        Output = Output + " ";
                        String VD = "EB".PadRight(4);
                        Output = Output + VD;
                        Output = Output + " ";
                        String MD = "0.0".PadRight(4);
                        Output = Output + MD;
                        Output = Output + " ";
                        String MAPA = "PROSPER".PadRight(8);
                        Output = Output + MAPA;
                        Output = Output + " ";
                        // Text is replaced rather than appended, so the box shows only the most
                        // recent record; Refresh repaints it while the loop keeps the thread busy.
                        this.richTextBoxOutput.Text = Output + "\n";
                        this.richTextBoxOutput.Refresh();
                        // Records go to the file as they are built, so lines written before a
                        // failure remain in the file.
                        CatalogFileWriter.WriteLine(Output);
                    }
                    txtData = data;
                }
                // Reached only after the whole file has been read without an exception.
                this.richTextBoxOutput.Text = "DONE !\n";
                CatalogFileWriter.Flush();
                CatalogFileWriter.Close();
                CatalogFileWriter.Dispose();
                // Nulling the variables keeps the finally block from closing the reader and writer
                // a second time after a normal finish.
                CatalogFileWriter = null;
                reader.Close();
                reader.Dispose();
                reader = null;
            }
            catch (Exception lError)
            {
                // Any failure, such as a short line or a missing token, ends the run here; closing
                // the writer in finally still flushes the records written so far.
                this.richTextBoxOutput.Text = this.richTextBoxOutput.Text + "\n" + lError.ToString();
                // This exact text is what buttonGenerate_Click tests before writing DONE.
                labelStatus.Text = "Status: ERROR !";
                labelStatus.ForeColor = System.Drawing.Color.Orange;
            }
            finally
            {
                // After an exception these are still open; after normal completion both are null
                // and nothing happens.
                if (CatalogFileWriter != null) CatalogFileWriter.Close();
                if (reader != null) reader.Close();
            }
        }
        /// <summary>
        /// Builds the fixed-width catalog from db\Paschke.accdb beside the executable; the input
        /// path only names the outputs, such as dir\catpaschke.dat and dir\caterrorpaschke.txt for
        /// dir\cat.txt. For each IDENTIF row it reads the star's BRIGHT values and then writes one
        /// line per ELEMENT row of that star, so a star with several elements yields several lines
        /// and a star with none yields only an error-file entry. starname and cons hold the current
        /// star for the not-found messages.
        /// </summary>
        private void Paschke()
        {
            String starname = "";
            String cons = "";
            StreamWriter CatalogFileWriter = null;
            StreamWriter ErrorFileWriter = null;
            try
            {
                String filename = Path.GetFileNameWithoutExtension(textBoxInput.Text);
                String foldername = Path.GetDirectoryName(textBoxInput.Text);
                String outputFileName = Path.Combine(foldername, filename + "paschke.dat");
                String errorFileName = Path.Combine(foldername, filename + "errorpaschke.txt");
                // Both files are opened in append mode, so repeated runs accumulate headers,
                // records and error lines.
                CatalogFileWriter = new StreamWriter(outputFileName, true);
                ErrorFileWriter = new StreamWriter(errorFileName, true);
                String firstline = " NAZEV        TYP BODY RA2000   DE2000  M0          PER          MAX   PRIM  SEK   OB ZDROJ                 VD   MD   MAPA     ATRAKTIV   POZNAMKA        GSC         ZMENA ";
                this.richTextBoxOutput.Text = firstline + "\n";
                CatalogFileWriter.WriteLine(firstline);
                String lineToWrite = "";
                // The database path is fixed relative to Application.StartupPath, so the db folder
                // has to sit next to the executable; one connection serves the outer query and
                // every nested lookup.
                OleDbConnection OleDbConnectionO = new OleDbConnection("Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + Application.StartupPath + "\\db\\Paschke.accdb;");
                OleDbConnectionO.Open();
                // Only stars whose OCGATE is later than the given date are converted; Access date
                // literals go between # signs, and rows with a null OCGATE fail the comparison and
                // are left out.
                String query2 = "SELECT CONS, STARNAME, RH1, RM1, RS1, DSI1, DD1, DM1, DS1, TYPE, GSC_ID, NOTE_ID FROM IDENTIF WHERE OCGATE>#01/01/1900#;";
                OleDbCommand command2 = new OleDbCommand(query2, OleDbConnectionO);
                command2.CommandText = query2;
                // The outer reader stays open while each row's BRIGHT and ELEMENT commands run on
                // the same connection.
                using (OleDbDataReader reader2 = command2.ExecuteReader())
                {
                    if (reader2.HasRows)
                    {
                        // Appended, so the header line written above stays visible until the first
                        // record or message replaces the text.
                        this.richTextBoxOutput.Text = this.richTextBoxOutput.Text+"\nDatabase entries:\n";
                        int rowsfound = 0;
                        while (reader2.Read())
                        {
                            // Caps processing at ten million IDENTIF rows; rows beyond the cap are
                            // still read from the reader but skipped.
                            if (rowsfound <10000000)
                            {
                                String dCons;
                                // Each IDENTIF column falls back to a default when it is DBNull:
                                // XX for the names and type, 0 for coordinates and GSC_ID, + for
                                // the declination sign and an empty string for NOTE_ID. A
                                // defaulted XX name is then used as a literal parameter in the
                                // lookups below.
                                if (reader2.GetValue(0) == DBNull.Value || reader2.GetValue(0) is DbException) dCons = "XX"; else dCons = Convert.ToString(reader2.GetValue(0));
                                String dStarName;
                                if (reader2.GetValue(1) == DBNull.Value || reader2.GetValue(1) is DbException) dStarName = "XX"; else dStarName = Convert.ToString(reader2.GetValue(1));
                                double dRH1;
                                if (reader2.GetValue(2) == DBNull.Value || reader2.GetValue(2) is DbException) dRH1 = 0.0; else dRH1 = Convert.ToDouble(reader2.GetValue(2));
                                double dRM1;
                                if (reader2.GetValue(3) == DBNull.Value || reader2.GetValue(3) is DbException) dRM1 = 0.0; else dRM1 = Convert.ToDouble(reader2.GetValue(3));
                                double dRS1;
                                if (reader2.GetValue(4) == DBNull.Value || reader2.GetValue(4) is DbException) dRS1 = 0.0; else dRS1 = Convert.ToDouble(reader2.GetValue(4));
                                String dDSI1;
                                if (reader2.GetValue(5) == DBNull.Value || reader2.GetValue(5) is DbException) dDSI1 = "+"; else dDSI1 = Convert.ToString(reader2.GetValue(5));
                                double dDD1;
                                if (reader2.GetValue(6) == DBNull.Value || reader2.GetValue(6) is DbException) dDD1 = 0.0; else dDD1 = Convert.ToDouble(reader2.GetValue(6));
                                double dDM1;
                                if (reader2.GetValue(7) == DBNull.Value || reader2.GetValue(7) is DbException) dDM1 = 0.0; else dDM1 = Convert.ToDouble(reader2.GetValue(7));
                                double dDS1;
                                if (reader2.GetValue(8) == DBNull.Value || reader2.GetValue(8) is DbException) dDS1 = 0.0; else dDS1 = Convert.ToDouble(reader2.GetValue(8));
                                String dTYPE;
                                if (reader2.GetValue(9) == DBNull.Value || reader2.GetValue(9) is DbException) dTYPE = "XX"; else dTYPE = Convert.ToString(reader2.GetValue(9));
                                double dGSC_ID;
                                if (reader2.GetValue(10) == DBNull.Value || reader2.GetValue(10) is DbException) dGSC_ID = 0.0; else dGSC_ID = Convert.ToDouble(reader2.GetValue(10));
                                String dNOTE_ID;
                                if (reader2.GetValue(11) == DBNull.Value || reader2.GetValue(11) is DbException) dNOTE_ID = ""; else dNOTE_ID = Convert.ToString(reader2.GetValue(11));
                                // Copied to the method-level variables so the not-found messages
                                // can name the star.
                                starname = dStarName;
                                cons = dCons;
                                // No line break is added, so the diagnostics of consecutive stars
                                // run together on one line until a later assignment replaces the
                                // whole text.
                                this.richTextBoxOutput.Text = this.richTextBoxOutput.Text + "starname:" + dStarName + "cons:" + dCons + "rh1:" + dRH1.ToString() + "rm1:" + dRM1.ToString() + "rs1" + dRS1.ToString();
                                // Defaults used when BRIGHT has no row for the star or a column is
                                // null: 99.9 for the three brightness values and 0 for CD and SD.
                                Double MAXP = 99.9;
                                Double MINP = 99.9;
                                Double MINS = 99.9;
                                Double CD = 0.0;
                                Double SD = 0.0;
                                DateTime modified = DateTime.MinValue;
                                // OleDb binds ? placeholders by position and ignores the @ names,
                                // so the CONS parameter must be added before STARNAME to match the
                                // WHERE clause.
                                String queryBRIGHT = "SELECT MAXP, MINP, MINS, CD, SD, MODIFIED FROM BRIGHT WHERE CONS=? AND STARNAME=?;";
                                OleDbCommand commandBRIGHT = new OleDbCommand(queryBRIGHT, OleDbConnectionO);
                                commandBRIGHT.CommandText = queryBRIGHT;
                                commandBRIGHT.Parameters.AddWithValue("@CONS", dCons);
                                commandBRIGHT.Parameters.AddWithValue("@STARNAME", dStarName);
                                using (OleDbDataReader readerBRIGHT = commandBRIGHT.ExecuteReader())
                                {
                                    if (readerBRIGHT.HasRows)
                                    {
                                        // If BRIGHT holds several rows for the star, each one
                                        // overwrites the values, so the last row read wins.
                                        while (readerBRIGHT.Read())
                                        {
                                            if (readerBRIGHT.GetValue(0) == DBNull.Value || readerBRIGHT.GetValue(0) is DbException) MAXP = 99.9; else MAXP = Convert.ToDouble(readerBRIGHT.GetValue(0));
                                            if (readerBRIGHT.GetValue(1) == DBNull.Value || readerBRIGHT.GetValue(1) is DbException) MINP = 99.9; else MINP = Convert.ToDouble(readerBRIGHT.GetValue(1));
                                            if (readerBRIGHT.GetValue(2) == DBNull.Value || readerBRIGHT.GetValue(2) is DbException) MINS = 99.9; else MINS = Convert.ToDouble(readerBRIGHT.GetValue(2));
                                            if (readerBRIGHT.GetValue(3) == DBNull.Value || readerBRIGHT.GetValue(3) is DbException) CD = 0.0; else CD = Convert.ToDouble(readerBRIGHT.GetValue(3));
                                            if (readerBRIGHT.GetValue(4) == DBNull.Value || readerBRIGHT.GetValue(4) is DbException) SD = 0.0; else SD = Convert.ToDouble(readerBRIGHT.GetValue(4));
                                            if (readerBRIGHT.GetValue(5) != DBNull.Value) modified = Convert.ToDateTime(readerBRIGHT.GetValue(5));
                                        }
                                    }
                                    else
                                    {
                                        // Replaces the box text and logs the miss; the star is
                                        // still converted with the default brightness values.
                                        this.richTextBoxOutput.Text = "No results found in BRIGHT for " + starname + " " + cons;
                                        ErrorFileWriter.WriteLine("No results found in BRIGHT for " + starname + " " + cons);
                                    }
                                    readerBRIGHT.Close();
                                }
                                // Every ELEMENT row of the star is read regardless of KIND, and
                                // each row produces one output line.
                                String query = "SELECT KIND, MINIMUM9, PERIOD, ELSOUR, NOTE_EL, MODIFIED FROM ELEMENT WHERE CONS=? AND STARNAME=?;";
                                OleDbCommand command = new OleDbCommand(query, OleDbConnectionO);
                                command.CommandText = query;
                                command.Parameters.AddWithValue("@CONS", dCons);
                                command.Parameters.AddWithValue("@STARNAME", dStarName);
                                using (OleDbDataReader reader = command.ExecuteReader())
                                {
                                    // HasRows lets the method tell a star with no elements apart,
                                    // so it is logged instead of silently producing nothing.
                                    if (reader.HasRows)
                                    {
                                        int atrrows = 0;
                                        while (reader.Read())
                                        {
                                            // lineToWrite is emptied after each written line, so
                                            // every record starts with exactly one leading space.
                                            lineToWrite = lineToWrite + " ";
                                            String name2;
                                            String KIND = Convert.ToString(reader.GetValue(0));
                                            int i;
                                            double MINIMUM9;
                                            // KIND chooses the name format: s rows may get a colon
                                            // form built below, and every other kind uses
                                            // starname, a space and the constellation.
                                            switch (KIND)
                                            {
                                                case "p":
                                                    name2 = dStarName + " " + dCons;
                                                    break;
                                                case "s":
                                                    // For an s row, a star name longer than 8 characters
                                                    // is rebuilt from the star name alone, character by
                                                    // character, with at most one colon inserted, and
                                                    // the constellation is not appended; a shorter name
                                                    // becomes starname:cons.
                                                    i = 8;
                                                    if (dStarName.Length > i)
                                                    {
                                                        name2 = "";
                                                        bool lastWasLetter = true;
                                                        bool colonInserted = false;
                                                        for (int k = 0; k< dStarName.Length; k++)
                                                        {
                                                            Char h = dStarName[k];
                                                            if (char.IsLetter(h))
                                                            {
                                                                name2 = name2 + h.ToString();
                                                                lastWasLetter = true;
                                                            }
                                                            else
                                                            {
                                                                if (lastWasLetter == true && colonInserted == false)
                                                                {
                                                                    name2 = name2 + ":" + h.ToString();
                                                                    colonInserted = true;
                                                                }
                                                                if (k==(i - 1) && colonInserted == false)
                                                                {
                                                                    name2 = name2 + ":" + h.ToString();
                                                                    colonInserted = true;
                                                                }
                                                                if (lastWasLetter == true && colonInserted == true)
                                                                {
                                                                    name2 = name2 + h.ToString();
                                                                }
                                                                if (lastWasLetter == false && colonInserted == true)
                                                                {
                                                                    name2 = name2 + h.ToString();
                                                                }
                                                                lastWasLetter = false;
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        name2 = dStarName + ":" + dCons;
                                                    }
                                                    break;
                                                case "R":
                                                    name2 = dStarName + " " + dCons;
                                                    atrrows++;
                                                    break;
                                                case "r":
                                                    name2 = dStarName + " " + dCons;
                                                    atrrows++;
                                                    break;
                                                default:
                                                    name2 = dStarName + " " + dCons;
                                                    break;
                                            }
                                            // Pads to 12 and then cuts to 12, so the name column
                                            // here is always exactly 12 characters wide.
                                            name2 = name2.PadRight(12);
                                            name2 = name2.Substring(0, Math.Min(12, name2.ToString().Length));
                                            lineToWrite = lineToWrite + name2 + " ";
                                            // The first two characters of the IDENTIF type choose
                                            // the code: EA, EB, EC, ED, EW and RR map to
                                            // themselves, otherwise the full type is matched
                                            // against a short list and anything unknown becomes
                                            // ntd. Example: EA/SD gives EA, HADS gives HDS, and XX
                                            // from a null TYPE gives ntd.
                                            String typCopy = dTYPE.Substring(0, Math.Min(2, dTYPE.ToString().Length));
                                            switch (typCopy) 
                                            {
                                                case "EA":
                                                    dTYPE = "EA";
                                                    break;
                                                case "EB":
                                                    dTYPE = "EB";
                                                    break;
                                                case "EC":
                                                    dTYPE = "EC";
                                                    break;
                                                case "ED":
                                                    dTYPE = "ED";
                                                    break;
                                                case "EW":
                                                    dTYPE = "EW";
                                                    break;
                                                case "RR":
                                                    dTYPE = "RR";
                                                    break;
                                                default:
                                                    // dTYPE is overwritten in place, so a later ELEMENT
                                                    // row of the same star starts from the already
                                                    // normalized code, which the switches map back to
                                                    // itself.
                                                    switch (dTYPE) 
                                                    {
                                                        case "HADS":
                                                        case "HDS":
                                                            dTYPE = "HDS";
                                                            break;
                                                        case "PUL":
                                                            dTYPE = "PUL";
                                                            break;
                                                        case "CEP":
                                                            dTYPE = "CEP";
                                                            break;
                                                        case "DSCT":
                                                        case "DST":
                                                            dTYPE = "DST";
                                                            break;
                                                        default:
                                                            dTYPE = "ntd";
                                                            break;
                                                    }
                                                    break;
                                            }
                                            // Cut and padded to exactly three characters for the
                                            // TYP column.
                                            dTYPE = dTYPE.Substring(0, Math.Min(3, dTYPE.ToString().Length));
                                            dTYPE = dTYPE.PadRight(3);
                                            lineToWrite = lineToWrite + dTYPE;
                                            lineToWrite = lineToWrite + " ";
                                            String BODY;
                                            MINIMUM9 = Convert.ToDouble(reader.GetValue(1)) + 2400000;
                                            int currentYear = DateTime.Now.Year;
                                            int minYear = ConvertFromJulian(MINIMUM9).Year;
                                            int res = currentYear - minYear;
                                            BODY = res.ToString();
                                            BODY = BODY.PadLeft(4);
                                            lineToWrite = lineToWrite + BODY;
                                            lineToWrite = lineToWrite + " ";
                                            String RA2000;
                                            String RAseconds;
                                            RAseconds = "00.0";
                                            // A double's ToString always has text, so this branch
                                            // always runs. The seconds text is split on ',' as the
                                            // decimal separator: the whole part is zero-padded to
                                            // two digits and only the first fraction digit is
                                            // kept. Example: 7,25 gives 07.2 and 7 gives 07.0.
                                            if (dRS1.ToString() != String.Empty)
                                            {
                                                String part1 = dRS1.ToString().Split(',')[0];
                                                String part2 = "";
                                                if (dRS1.ToString().Contains(',')) part2 = dRS1.ToString().Split(',')[1];
                                                part1 = part1.PadLeft(2, '0');
                                                part2 = part2.PadRight(1, '0');
                                                part2 = part2.Substring(0, Math.Min(1, part2.ToString().Length));
                                                RAseconds = part1 + "." + part2;
                                            }
                                            // RA is hhmmss.s built from the IDENTIF hour and
                                            // minute, each zero-padded to two digits, plus the
                                            // seconds string; 5, 3 and 7,25 give 050307.2.
                                            RA2000 = dRH1.ToString().PadLeft(2, '0') + dRM1.ToString().PadLeft(2, '0') + RAseconds;
                                            lineToWrite = lineToWrite + RA2000;
                                            lineToWrite = lineToWrite + " ";
                                            String DE2000;
                                            String DEseconds;
                                            DEseconds = "00";
                                            // Only the whole part of the declination seconds,
                                            // zero-padded to two digits, goes into DEseconds; 41,8
                                            // gives 41.
                                            if (dDS1.ToString() != String.Empty)
                                            {
                                                String part1 = dDS1.ToString().Split(',')[0];
                                                String part2 = "";
                                                if (dDS1.ToString().Contains(',')) part2 = dDS1.ToString().Split(',')[1];
                                                part1 = part1.PadLeft(2, '0');
                                                part2 = part2.PadRight(1, '0');
                                                part2 = part2.Substring(0, Math.Min(1, part2.ToString().Length));
                                                DEseconds = part1;
                                            }
                                            // DE is sign, degrees, minutes and seconds with no
                                            // separators, the sign defaulting to + when DSI1 was
                                            // null. Example: -, 12, 5 and 41,8 give -120541.
                                            DE2000 = dDSI1.ToString().PadRight(1, '+') + dDD1.ToString().PadLeft(2, '0') + dDM1.ToString().PadLeft(2, '0') + DEseconds;
                                            lineToWrite = lineToWrite + DE2000;
                                            lineToWrite = lineToWrite + " ";
                                            // M0 is MINIMUM9 as stored, without the 2400000
                                            // offset: its text is cut to 10 characters, padded
                                            // with '0' to 11 and the decimal comma becomes a
                                            // point. Example: 52500,12345 gives 52500,1234, then
                                            // 52500,12340, then 52500.12340.
                                            Double M0 = Convert.ToDouble(reader.GetValue(1));
                                            String M0copy = M0.ToString().Substring(0, Math.Min(10, M0.ToString().Length)).PadRight(11, '0');
                                            M0copy = M0copy.Replace(',', '.');
                                            lineToWrite = lineToWrite + M0copy;
                                            lineToWrite = lineToWrite + " ";
                                            // PERIOD follows the same steps with widths 11 and 12,
                                            // so 0,8765432 becomes 0.8765432000; the numeric PER
                                            // is kept for VD and MD below.
                                            Double PER = Convert.ToDouble(reader.GetValue(2));
                                            String PERcopy = PER.ToString().Substring(0, Math.Min(11, PER.ToString().Length)).PadRight(12, '0');
                                            PERcopy = PERcopy.Replace(',', '.');
                                            lineToWrite = lineToWrite + PERcopy;
                                            lineToWrite = lineToWrite + " ";
                                            String maxcopy;
                                            // MAXP, MINP and MINS share one format: the whole part
                                            // right-aligned to two characters, a point, and
                                            // exactly two fraction digits. Example: 11,385 gives
                                            // 11.38 and 9,5 gives  9.50.
                                            if (MAXP.ToString() != String.Empty)
                                            {
                                                String part1 = MAXP.ToString().Split(',')[0];
                                                String part2 = "";
                                                if (MAXP.ToString().Contains(',')) part2 = MAXP.ToString().Split(',')[1];
                                                part1 = part1.PadLeft(2, ' ');
                                                part2 = part2.PadRight(2, '0');
                                                part2 = part2.Substring(0, Math.Min(2, part2.ToString().Length));
                                                maxcopy = part1 + "." + part2;
                                            }
                                            else
                                            {
                                                maxcopy = "";
                                            }
                                            lineToWrite = lineToWrite + maxcopy;
                                            lineToWrite = lineToWrite + " ";
                                            String primcopy;
                                            if (MINP.ToString() != String.Empty)
                                            {
                                                String part1 = MINP.ToString().Split(',')[0];
                                                String part2 = "";
                                                if (MINP.ToString().Contains(',')) part2 = MINP.ToString().Split(',')[1];
                                                part1 = part1.PadLeft(2, ' ');
                                                part2 = part2.PadRight(2, '0');
                                                part2 = part2.Substring(0, Math.Min(2, part2.ToString().Length));
                                                primcopy = part1 + "." + part2;
                                            }
                                            else
                                            {
                                                primcopy = "";
                                            }
                                            lineToWrite = lineToWrite + primcopy;
                                            lineToWrite = lineToWrite + " ";
                                            String seccopy;
                                            if (MINS.ToString() != String.Empty)
                                            {
                                                String part1 = MINS.ToString().Split(',')[0];
                                                String part2 = "";
                                                if (MINS.ToString().Contains(',')) part2 = MINS.ToString().Split(',')[1];
                                                part1 = part1.PadLeft(2, ' ');
                                                part2 = part2.PadRight(2, '0');
                                                part2 = part2.Substring(0, Math.Min(2, part2.ToString().Length));
                                                seccopy = part1 + "." + part2;
                                            }
                                            else
                                            {
                                                seccopy = "";
                                            }
                                            lineToWrite = lineToWrite + seccopy;
                                            lineToWrite = lineToWrite + " ";
                                            // OB is the constant V padded to width 2.
                                            String OBcopy = "V".PadRight(2);
                                            lineToWrite = lineToWrite + OBcopy;
                                            lineToWrite = lineToWrite + " ";
                                            // ELSOUR from the ELEMENT row fills the 21-character
                                            // ZDROJ column; PadRight never shortens, so a longer
                                            // source widens the line.
                                            String zdrojcopy = Convert.ToString(reader.GetValue(3));
                                            zdrojcopy = zdrojcopy.PadRight(21);
                                            lineToWrite = lineToWrite + zdrojcopy;
                                            lineToWrite = lineToWrite + " ";
                                            // VD is PER times CD times 24 divided by 1000; for
                                            // example PER 0,5 and CD 100 give 1,2, written as 1.2
                                            // with a trailing space.
                                            Double VD = PER * CD * 24 / 1000;
                                            String VDcopy = "";
                                            // A zero VD, as when CD was null and defaulted to 0,
                                            // writes W for EW types, B for EC types and 0 for all
                                            // others.
                                            if (VD != 0)
                                            {
                                                VDcopy = VD.ToString();
                                            }
                                            else
                                            {
                                                if (dTYPE.Contains("EW"))
                                                    VDcopy = "W";
                                                if (dTYPE.Contains("EC"))
                                                    VDcopy = "B";
                                                if (!dTYPE.Contains("EW") && !dTYPE.Contains("EC"))
                                                    VDcopy = VD.ToString();
                                            }
                                            // Padded and then cut to exactly four characters, so
                                            // longer values lose digits: 1,23456 becomes 1.23.
                                            VDcopy = VDcopy.ToString().PadRight(4);
                                            VDcopy = VDcopy.Substring(0, Math.Min(4, VDcopy.ToString().Length));
                                            VDcopy = VDcopy.Replace(',', '.');
                                            lineToWrite = lineToWrite + VDcopy;
                                            lineToWrite = lineToWrite + " ";
                                            // MD applies the same formula to SD; a zero result
                                            // writes 0.0 padded to four characters.
                                            Double MD = PER * SD * 24 / 1000;
                                            String MDcopy;
                                            if (MD != 0)
                                                MDcopy = MD.ToString();
                                            else
                                                MDcopy = "0.0".PadRight(4);
                                            MDcopy = MDcopy.ToString().PadRight(4);
                                            MDcopy = MDcopy.Substring(0, Math.Min(4, MDcopy.ToString().Length));
                                            MDcopy = MDcopy.Replace(',', '.');
                                            lineToWrite = lineToWrite + MDcopy;
                                            lineToWrite = lineToWrite + " ";
                                            // MAPA is the constant PROSPER padded to width 8.
                                            String mapa = "PROSPER".PadRight(8);
                                            lineToWrite = lineToWrite + mapa;
                                            lineToWrite = lineToWrite + " ";
                                            // Six spaces padded to ten leave the ATRAKTIV column
                                            // blank.
                                            String atrakticopy = "      ";
                                            atrakticopy = atrakticopy.PadRight(10);
                                            lineToWrite = lineToWrite + atrakticopy;
                                            lineToWrite = lineToWrite + " ";
                                            String referencecopy;
                                            // NOTE_EL from ELEMENT and NOTE_ID from IDENTIF
                                            // together fill the 15-character column after
                                            // ATRAKTIV.
                                            String subref = Convert.ToString(reader.GetValue(4));
                                            // The reference starts as 15 spaces; R and r rows
                                            // replace that with the kind and a dash. After the
                                            // 15-character cut, other rows therefore keep only the
                                            // spaces, while an R row with NOTE_ID 12 and NOTE_EL
                                            // XY writes R-12-XY padded to 15.
                                            referencecopy = "               ";
                                            if (KIND == "R" || KIND == "r")
                                            {
                                                referencecopy = KIND+"-";
                                            }
                                            referencecopy = referencecopy + dNOTE_ID + "-" + subref;
                                            referencecopy = referencecopy.PadRight(15);
                                            referencecopy = referencecopy.Substring(0, Math.Min(15, referencecopy.ToString().Length));
                                            lineToWrite = lineToWrite + referencecopy;
                                            lineToWrite = lineToWrite + " ";
                                            String GSCcopy = dGSC_ID.ToString();
                                            // dGSC_ID is formatted as five zero-padded whole
                                            // digits, a point and five fraction digits. Example:
                                            // 1234,567 gives 01234.56700 and a whole 1234 gives
                                            // 01234.00000.
                                            if (!((GSCcopy == String.Empty) && (GSCcopy == "-1" && GSCcopy.Contains("-1") == true && GSCcopy == "0")) || GSCcopy != "-2")
                                            {
                                                String part1 = GSCcopy.Split(',')[0];
                                                String part2 = "";
                                                if (GSCcopy.Contains(',')) part2 = GSCcopy.Split(',')[1]; else GSCcopy = "           ";
                                                 part1 = part1.PadLeft(5, '0');
                                                part2 = part2.PadRight(5, '0');
                                                part2 = part2.Substring(0, Math.Min(5, part2.ToString().Length));
                                                GSCcopy = part1 + "." + part2;
                                            }
                                            // Blanks the column to eleven spaces when the
                                            // formatted text contains -1 or -2; -1, for example,
                                            // is first formatted as 000-1.00000 and then blanked.
                                            if (!((GSCcopy != string.Empty) && (GSCcopy != "-1" && GSCcopy.Contains("-1") == false && GSCcopy != "0")) || GSCcopy.Contains("-2"))
                                            {
                                                GSCcopy = "           ";
                                            }
                                            lineToWrite = lineToWrite + GSCcopy;
                                            lineToWrite = lineToWrite + " ";
                                            // ZMENA is written as five spaces, which ends the
                                            // record.
                                            String zmenacopy = "     ";
                                            lineToWrite = lineToWrite + zmenacopy;
                                            // Replaces the box text with the current record, so
                                            // only the most recent line is visible while the loop
                                            // runs.
                                            this.richTextBoxOutput.Text = lineToWrite + "\n";
                                            this.richTextBoxOutput.Refresh();
                                            CatalogFileWriter.WriteLine(lineToWrite);
                                            // Emptied here so the next ELEMENT row starts a fresh
                                            // record.
                                            lineToWrite = "";
                                        }
                                    }
                                    else
                                    {
                                        // A star with no ELEMENT rows adds nothing to the catalog
                                        // file, only this line to the error file.
                                        this.richTextBoxOutput.Text = "No results found in ELEMENT for " + starname + " " + cons;
                                        ErrorFileWriter.WriteLine("No results found in ELEMENT for " + starname + " " + cons);
                                    }
                                    reader.Close();
                                }
                                // Counts every IDENTIF row handled, whether or not it produced any
                                // catalog lines.
                                rowsfound++;
                            }
                        }
                    }
                    else
                    {
                        this.richTextBoxOutput.Text = "No results found in IDENTIF";
                        // Only written when the OCGATE filter leaves no stars at all.
                        ErrorFileWriter.WriteLine("No results found in IDENTIF");
                    }
                    reader2.Close();
                    // Reached only after every IDENTIF row has been handled without an exception.
                    this.richTextBoxOutput.Text = "DONE !\n";
                    CatalogFileWriter.Flush();
                    CatalogFileWriter.Close();
                    CatalogFileWriter.Dispose();
                    // Nulling both writers keeps the finally block from closing them again after a
                    // normal finish.
                    CatalogFileWriter = null;
                    ErrorFileWriter.Flush();
                    ErrorFileWriter.Close();
                    ErrorFileWriter.Dispose();
                    ErrorFileWriter = null;
                }
            }
            catch (Exception lError)
            {
                // Any exception, including a null MINIMUM9 or PERIOD, stops the whole conversion;
                // lines already written stay in the file because finally still closes the writers.
                this.richTextBoxOutput.Text = this.richTextBoxOutput.Text + "\n" + lError.ToString();
                this.richTextBoxOutput.Text = this.richTextBoxOutput.Text + "\n" + lError.Data.ToString();
                this.richTextBoxOutput.Text = this.richTextBoxOutput.Text + "\n" + lError.StackTrace.ToString();
                // This exact text is what buttonGenerate_Click tests before writing DONE.
                labelStatus.Text = "Status: ERROR !";
                labelStatus.ForeColor = System.Drawing.Color.Orange;
                labelStatus.Refresh();
            }
            finally
            {
                // After an exception the writers are still open and get closed here, which also
                // flushes the lines already written.
                if (CatalogFileWriter != null) CatalogFileWriter.Close();
                if (ErrorFileWriter != null) ErrorFileWriter.Close();
                labelStatus.Refresh();
            }
        }

        /// <summary>
        /// Writes the same IDENTIF stars as a comma-separated catalog, for example
        /// dir\catcatalog.dat with errors in dir\caterrorpredpovedi.txt for dir\cat.txt. It reads
        /// BRIGHT exactly as Paschke does, but writes one line only for each ELEMENT row of kind p,
        /// R or r, and runs a further query for each such line to fetch the star's s minimum.
        /// Numbers are written as their ToString text with a decimal comma turned into a point, and
        /// commas and spaces inside text fields become underscores.
        /// </summary>
        private void Predpovedi()
        {
            String starname = "";
            String cons = "";
            StreamWriter CatalogFileWriter = null;
            StreamWriter ErrorFileWriter = null;
            try
            {
                String filename = Path.GetFileNameWithoutExtension(textBoxInput.Text);
                String foldername = Path.GetDirectoryName(textBoxInput.Text);
                String outputFileName = Path.Combine(foldername, filename + "catalog.dat");
                String errorFileName = Path.Combine(foldername, filename + "errorpredpovedi.txt");
                CatalogFileWriter = new StreamWriter(outputFileName, true);
                ErrorFileWriter = new StreamWriter(errorFileName, true);
                // Each record supplies these eleven fields in this order; OBS is always 2 and NOTE
                // joins the source and both notes.
                String firstline = "DESIGNATION,RA,DEC,PERIOD,HJD0P,HJD0S,MAX,MIN/AMP,TYPE,OBS,NOTE";
                this.richTextBoxOutput.Text = firstline + "\n";
                CatalogFileWriter.WriteLine(firstline);
                String lineToWrite = "";
                // Same database and IDENTIF filter as Paschke, so both converters cover the same
                // set of stars.
                OleDbConnection OleDbConnectionO = new OleDbConnection("Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + Application.StartupPath + "\\db\\Paschke.accdb;");
                OleDbConnectionO.Open();
                String query2 = "SELECT CONS, STARNAME, RH1, RM1, RS1, DSI1, DD1, DM1, DS1, TYPE, GSC_ID, NOTE_ID FROM IDENTIF WHERE OCGATE>#01/01/1900#;";
                OleDbCommand command2 = new OleDbCommand(query2, OleDbConnectionO);
                command2.CommandText = query2;
                using (OleDbDataReader reader2 = command2.ExecuteReader())
                {
                    if (reader2.HasRows)
                    {
                        this.richTextBoxOutput.Text = this.richTextBoxOutput.Text + "\nDatabase entries:\n";
                        int rowsfound = 0;
                        while (reader2.Read())
                        {
                            // Caps processing at 100000 IDENTIF rows; rows beyond the cap are
                            // still read but skipped.
                            if (rowsfound < 100000)
                            {
                                String dCons;
                                if (reader2.GetValue(0) == DBNull.Value || reader2.GetValue(0) is DbException) dCons = "XX"; else dCons = Convert.ToString(reader2.GetValue(0));
                                String dStarName;
                                if (reader2.GetValue(1) == DBNull.Value || reader2.GetValue(1) is DbException) dStarName = "XX"; else dStarName = Convert.ToString(reader2.GetValue(1));
                                double dRH1;
                                if (reader2.GetValue(2) == DBNull.Value || reader2.GetValue(2) is DbException) dRH1 = 0.0; else dRH1 = Convert.ToDouble(reader2.GetValue(2));
                                double dRM1;
                                if (reader2.GetValue(3) == DBNull.Value || reader2.GetValue(3) is DbException) dRM1 = 0.0; else dRM1 = Convert.ToDouble(reader2.GetValue(3));
                                double dRS1;
                                if (reader2.GetValue(4) == DBNull.Value || reader2.GetValue(4) is DbException) dRS1 = 0.0; else dRS1 = Convert.ToDouble(reader2.GetValue(4));
                                String dDSI1;
                                if (reader2.GetValue(5) == DBNull.Value || reader2.GetValue(5) is DbException) dDSI1 = "+"; else dDSI1 = Convert.ToString(reader2.GetValue(5));
                                double dDD1;
                                if (reader2.GetValue(6) == DBNull.Value || reader2.GetValue(6) is DbException) dDD1 = 0.0; else dDD1 = Convert.ToDouble(reader2.GetValue(6));
                                double dDM1;
                                if (reader2.GetValue(7) == DBNull.Value || reader2.GetValue(7) is DbException) dDM1 = 0.0; else dDM1 = Convert.ToDouble(reader2.GetValue(7));
                                double dDS1;
                                if (reader2.GetValue(8) == DBNull.Value || reader2.GetValue(8) is DbException) dDS1 = 0.0; else dDS1 = Convert.ToDouble(reader2.GetValue(8));
                                String dTYPE;
                                if (reader2.GetValue(9) == DBNull.Value || reader2.GetValue(9) is DbException) dTYPE = "XX"; else dTYPE = Convert.ToString(reader2.GetValue(9));
                                double dGSC_ID;
                                if (reader2.GetValue(10) == DBNull.Value || reader2.GetValue(10) is DbException) dGSC_ID = 0.0; else dGSC_ID = Convert.ToDouble(reader2.GetValue(10));
                                String dNOTE_ID;
                                if (reader2.GetValue(11) == DBNull.Value || reader2.GetValue(11) is DbException) dNOTE_ID = ""; else dNOTE_ID = Convert.ToString(reader2.GetValue(11));
                                starname = dStarName;
                                cons = dCons;
                                this.richTextBoxOutput.Text = this.richTextBoxOutput.Text + "starname:" + dStarName + "cons:" + dCons + "rh1:" + dRH1.ToString() + "rm1:" + dRM1.ToString() + "rs1" + dRS1.ToString();
                                // As in Paschke, 99.9 and 0 are the values written when BRIGHT has
                                // no row for the star or a column is null.
                                Double MAXP = 99.9;
                                Double MINP = 99.9;
                                Double MINS = 99.9;
                                Double CD = 0.0;
                                Double SD = 0.0;
                                DateTime modified = DateTime.MinValue;
                                String queryBRIGHT = "SELECT MAXP, MINP, MINS, CD, SD, MODIFIED FROM BRIGHT WHERE CONS=? AND STARNAME=?;";
                                OleDbCommand commandBRIGHT = new OleDbCommand(queryBRIGHT, OleDbConnectionO);
                                commandBRIGHT.CommandText = queryBRIGHT;
                                commandBRIGHT.Parameters.AddWithValue("@CONS", dCons);
                                commandBRIGHT.Parameters.AddWithValue("@STARNAME", dStarName);
                                using (OleDbDataReader readerBRIGHT = commandBRIGHT.ExecuteReader())
                                {
                                    if (readerBRIGHT.HasRows)
                                    {
                                        while (readerBRIGHT.Read())
                                        {
                                            if (readerBRIGHT.GetValue(0) == DBNull.Value || readerBRIGHT.GetValue(0) is DbException) MAXP = 99.9; else MAXP = Convert.ToDouble(readerBRIGHT.GetValue(0));
                                            if (readerBRIGHT.GetValue(1) == DBNull.Value || readerBRIGHT.GetValue(1) is DbException) MINP = 99.9; else MINP = Convert.ToDouble(readerBRIGHT.GetValue(1));
                                            if (readerBRIGHT.GetValue(2) == DBNull.Value || readerBRIGHT.GetValue(2) is DbException) MINS = 99.9; else MINS = Convert.ToDouble(readerBRIGHT.GetValue(2));
                                            if (readerBRIGHT.GetValue(3) == DBNull.Value || readerBRIGHT.GetValue(3) is DbException) CD = 0.0; else CD = Convert.ToDouble(readerBRIGHT.GetValue(3));
                                            if (readerBRIGHT.GetValue(4) == DBNull.Value || readerBRIGHT.GetValue(4) is DbException) SD = 0.0; else SD = Convert.ToDouble(readerBRIGHT.GetValue(4));
                                            if (readerBRIGHT.GetValue(5) != DBNull.Value) modified = Convert.ToDateTime(readerBRIGHT.GetValue(5));
                                        }
                                    }
                                    else
                                    {
                                        this.richTextBoxOutput.Text = "No results found in BRIGHT for " + starname + " " + cons;
                                        ErrorFileWriter.WriteLine("No results found in BRIGHT for " + starname + " " + cons);
                                    }
                                    readerBRIGHT.Close();
                                }
                                // The KIND filter sits in the SQL, so s rows never produce a line
                                // of their own; they are fetched separately below for the HJD0S
                                // field.
                                String query = "SELECT KIND, MINIMUM9, PERIOD, ELSOUR, NOTE_EL, MODIFIED FROM ELEMENT WHERE CONS=? AND STARNAME=? AND (KIND='p' OR KIND='R' OR KIND='r');";
                                OleDbCommand command = new OleDbCommand(query, OleDbConnectionO);
                                command.CommandText = query;
                                command.Parameters.AddWithValue("@CONS", dCons);
                                command.Parameters.AddWithValue("@STARNAME", dStarName);
                                using (OleDbDataReader reader = command.ExecuteReader())
                                {
                                    if (reader.HasRows)
                                    {
                                        while (reader.Read())
                                        {
                                            String name2;
                                            String KIND = Convert.ToString(reader.GetValue(0));
                                            // The designation is always starname, a space and the
                                            // constellation, whatever the KIND.
                                            name2 = dStarName + " " + dCons;
                                            lineToWrite = name2+",";
                                            String RA2000;
                                            String RAseconds;
                                            RAseconds = "00.0";
                                            // RA seconds keep their full text with the comma
                                            // turned into a point and are not padded: 5, 3 and
                                            // 7,25 give 05:03:7.25.
                                            if (dRS1.ToString() != String.Empty)
                                            {
                                                RAseconds = dRS1.ToString().Replace(',', '.');
                                            }
                                            RA2000 = dRH1.ToString().PadLeft(2, '0') + ":" + dRM1.ToString().PadLeft(2, '0') + ":" + RAseconds;
                                            lineToWrite = lineToWrite + RA2000;
                                            lineToWrite = lineToWrite + ",";
                                            String DE2000;
                                            String DEseconds;
                                            DEseconds = "00";
                                            if (dDS1.ToString() != String.Empty)
                                            {
                                                DEseconds = dDS1.ToString().Replace(',', '.');
                                            }
                                            // Declination seconds keep their fraction as well: -,
                                            // 12, 5 and 41,8 give -12:05:41.8.
                                            DE2000 = dDSI1.ToString().PadRight(1, '+') + dDD1.ToString().PadLeft(2, '0') + ":" + dDM1.ToString().PadLeft(2, '0') + ":" + DEseconds;
                                            lineToWrite = lineToWrite + DE2000;
                                            lineToWrite = lineToWrite + ",";
                                            // PERIOD comes before the minimum to match the
                                            // PERIOD,HJD0P header order; MINIMUM9 is written as
                                            // stored, without adding 2400000.
                                            Double PER = Convert.ToDouble(reader.GetValue(2));
                                            String PERcopy = PER.ToString();
                                            PERcopy = PERcopy.Replace(',', '.');
                                            lineToWrite = lineToWrite + PERcopy;
                                            lineToWrite = lineToWrite + ",";
                                            Double M0 = Convert.ToDouble(reader.GetValue(1));
                                            String M0copy = M0.ToString();
                                            M0copy = M0copy.Replace(',', '.');
                                            lineToWrite = lineToWrite + M0copy;
                                            lineToWrite = lineToWrite + ",";
                                            // For each primary row a new query fetches the star's
                                            // s minimum; if several exist the last one read wins,
                                            // a null value is written as 0, and if there is none
                                            // MINS1 stays empty and 0 is written.
                                            String MINS1 = "";
                                            String queryMIN = "SELECT MINIMUM9 FROM ELEMENT WHERE CONS=? AND STARNAME=? AND KIND='s';";
                                            OleDbCommand commandMIN = new OleDbCommand(queryMIN, OleDbConnectionO);
                                            commandMIN.CommandText = queryMIN;
                                            commandMIN.Parameters.AddWithValue("@CONS", dCons);
                                            commandMIN.Parameters.AddWithValue("@STARNAME", dStarName);
                                            using (OleDbDataReader readerMIN = commandMIN.ExecuteReader())
                                            {
                                                while (readerMIN.Read())
                                                {
                                                    if (readerMIN.HasRows)
                                                    {
                                                        Double MINS2;
                                                        if (readerMIN.GetValue(0) == DBNull.Value || readerMIN.GetValue(0) is DbException) MINS2 = 0.0; else MINS2 = Convert.ToDouble(readerMIN.GetValue(0));
                                                        MINS1 = MINS2.ToString().Replace(',', '.');
                                                    }
                                                    else
                                                    {
                                                        MINS1 = "";
                                                    }
                                                }
                                                readerMIN.Close();
                                            }
                                            if (MINS1 == "")
                                            {
                                                lineToWrite = lineToWrite + "0,";
                                            }
                                            else
                                            {
                                                lineToWrite = lineToWrite + MINS1 + ",";
                                            }
                                            String maxcopy;
                                            maxcopy = "";
                                            // MAXP and MINP go out as plain ToString text with a
                                            // point, so the 99.9 default shows up as 99.9 when
                                            // BRIGHT had no value.
                                            if (MAXP.ToString() != String.Empty)
                                            {
                                                maxcopy = MAXP.ToString().Replace(',', '.');
                                            }
                                            lineToWrite = lineToWrite + maxcopy;
                                            lineToWrite = lineToWrite + ",";
                                            String primcopy;
                                            primcopy = "";
                                            if (MINP.ToString() != String.Empty)
                                            {
                                                primcopy = MINP.ToString().Replace(',', '.');
                                            }
                                            lineToWrite = lineToWrite + primcopy;
                                            lineToWrite = lineToWrite + ",";
                                            // A null TYPE already became XX above, so the 0
                                            // fallback only covers an empty stored TYPE; commas
                                            // and spaces become underscores so the type stays one
                                            // field.
                                            if (dTYPE != "")
                                            {
                                                dTYPE = dTYPE.Replace(',', '_');
                                                dTYPE = dTYPE.Replace(' ', '_');
                                                lineToWrite = lineToWrite + dTYPE + ",";
                                            }
                                            else
                                            {
                                                lineToWrite = lineToWrite + "0,";
                                            }
                                            // The OBS field is the constant 2.
                                            lineToWrite = lineToWrite + "2,";
                                            String zdrojcopy;
                                            zdrojcopy = Convert.ToString(reader.GetValue(3));
                                            // An empty ELSOUR becomes none. The source, NOTE_ID
                                            // and NOTE_EL are then joined with underscores into
                                            // the last field, so source AB 12, note 7 and an empty
                                            // NOTE_EL give AB_12_7_.
                                            if (zdrojcopy != "")
                                            {
                                                zdrojcopy = zdrojcopy.Replace(',', '_');
                                                zdrojcopy = zdrojcopy.Replace(' ', '_');
                                                lineToWrite = lineToWrite + zdrojcopy;
                                            }
                                            else
                                            {
                                                lineToWrite = lineToWrite + "none";
                                            }
                                            String referencecopy;
                                            String subref = Convert.ToString(reader.GetValue(4));
                                            referencecopy = "";
                                            // dNOTE_ID is replaced in place; later rows of the
                                            // same star see text that these replacements leave
                                            // unchanged.
                                            dNOTE_ID = dNOTE_ID.Replace(',', '_');
                                            dNOTE_ID = dNOTE_ID.Replace(' ', '_');
                                            subref = subref.Replace(',', '_');
                                            subref = subref.Replace(' ', '_');
                                            referencecopy = referencecopy + "_" + dNOTE_ID + "_" + subref;
                                            lineToWrite = lineToWrite + referencecopy;
                                            // Only the latest record stays visible in the box;
                                            // every record is written to the file straight after.
                                            this.richTextBoxOutput.Text = lineToWrite + "\n";
                                            this.richTextBoxOutput.Refresh();
                                            CatalogFileWriter.WriteLine(lineToWrite);
                                            lineToWrite = "";
                                        }
                                    }
                                    else
                                    {
                                        // A star without p, R or r rows is logged here even if it
                                        // has s rows.
                                        this.richTextBoxOutput.Text = "No results found in ELEMENT for " + starname + " " + cons;
                                        ErrorFileWriter.WriteLine("No results found in ELEMENT for " + starname + " " + cons);
                                    }
                                    reader.Close();
                                }
                                rowsfound++;
                            }
                        }
                    }
                    else
                    {
                        this.richTextBoxOutput.Text = "No results found in IDENTIF";
                        ErrorFileWriter.WriteLine("No results found in IDENTIF");
                    }
                    // Reached only after the loop over IDENTIF has finished without an exception.
                    reader2.Close();
                    this.richTextBoxOutput.Text = "DONE !\n";
                    CatalogFileWriter.Flush();
                    CatalogFileWriter.Close();
                    CatalogFileWriter.Dispose();
                    CatalogFileWriter = null;
                    ErrorFileWriter.Flush();
                    ErrorFileWriter.Close();
                    ErrorFileWriter.Dispose();
                    // Nulling both writers keeps the finally block from closing them a second time
                    // after a normal finish.
                    ErrorFileWriter = null;
                }
            }
            catch (Exception lError)
            {
                // Any exception ends the whole conversion; the records written so far remain
                // because finally closes, and so flushes, both writers.
                this.richTextBoxOutput.Text = this.richTextBoxOutput.Text + "\n" + lError.ToString();
                this.richTextBoxOutput.Text = this.richTextBoxOutput.Text + "\n" + lError.Data.ToString();
                this.richTextBoxOutput.Text = this.richTextBoxOutput.Text + "\n" + lError.StackTrace.ToString();
                // This exact text is what buttonGenerate_Click tests before writing DONE.
                labelStatus.Text = "Status: ERROR !";
                labelStatus.ForeColor = System.Drawing.Color.Orange;
                labelStatus.Refresh();
            }
            finally
            {
                // After an exception the writers are still open and are closed here.
                if (CatalogFileWriter != null) CatalogFileWriter.Close();
                if (ErrorFileWriter != null) ErrorFileWriter.Close();
                labelStatus.Refresh();
            }
        }

        /// <summary>
        /// Converts a Julian date to local time by counting days from JD 2440587.5, the Unix epoch
        /// at midnight UTC, and adding them as seconds to that instant. Example: 2440588.0 lies 0.5
        /// days, or 43200 seconds, past the epoch, which is noon UTC on the epoch day before the
        /// local shift.
        /// </summary>
        public static System.DateTime ConvertFromJulian(double julianDate)
        {
            // The product is a double, so fractional days carry through as fractional seconds.
            var d = (julianDate - 2440587.5) * 86400L;
            DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
            // ToLocalTime can move the result across midnight or a year boundary, so the year
            // Paschke subtracts for BODY is the local one.
            dt = dt.AddSeconds(d).ToLocalTime();
            return dt;
        }
    }
}
