using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Windows;

namespace FileCSV
{
	/// <summary>
	/// Reads rows of a fixed number of comma-separated values, keeping the file open between calls
	/// so each Read continues where the last stopped.
	/// </summary>
	public class ReadFile
	{
		private struct INFO
		{
			public string filename;
			public bool chan;
			public bool file;
			public bool open;
			public int channelcount;
			public int channels;
			/// <summary>
			/// Count of rows read so far; Read compares it only against its own end, so it does not
			/// seek the file.
			/// </summary>
			public ulong pos;	// position within file which is equal to completed, in case an error occurred, skipping certain amount.
		}
		private INFO m_Info;

		StreamReader sr;

        #region contruction
        public ReadFile()
		{
			this.m_Info.chan = false;
			this.m_Info.file = false;
			this.m_Info.filename = "";
			this.m_Info.channelcount = 0;
			this.m_Info.channels = 0;
			this.m_Info.pos = 0;
			this.m_Info.open = false;
        }

        public ReadFile(string name)
		{
			this.m_Info.chan = false;
			this.m_Info.file = true;
			this.m_Info.channelcount = 0;
			this.m_Info.filename = name;
			this.m_Info.channels = 0;
			this.m_Info.pos = 0;
			this.m_Info.open = false;
		}

		public ReadFile(string name, int chan)
		{
			this.m_Info.chan = true;
			this.m_Info.file = true;
			this.m_Info.channelcount = 0;
			this.m_Info.filename = name;
			this.m_Info.channels = chan;
			this.m_Info.pos = 0;
			this.m_Info.open = false;
		}
		#endregion

		public bool OpenDialog()
		{
			OpenFileDialog openFileDialog1 = new OpenFileDialog();

			openFileDialog1.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			openFileDialog1.Filter = "Data File(*.CSV)|*.csv";
			openFileDialog1.FilterIndex = 0;
			openFileDialog1.RestoreDirectory = true;

			if (openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				CloseDataFile();
				m_Info.filename = openFileDialog1.FileName;
				m_Info.file = true;
				m_Info.open = false;

				return true;
			}

			return false;
		}

		public string FileName
		{
			get
			{
				return m_Info.filename;
			}
			set
			{
				// The next Read opens the new file from its first line.
				CloseDataFile();
				m_Info.file = true;
				m_Info.pos = 0;
				m_Info.filename = value;
			}

		}
		public int Channels
		{
			get
			{
				return m_Info.channels;
			}
			set
			{
				m_Info.chan = true;
				// Resetting pos here does not rewind an open reader; reading continues from the
				// reader's current line.
				m_Info.pos = 0;
				m_Info.channels = value;
			}
		}

		/// <summary>
		/// size is the number of rows wanted and buffer needs room for size times Channels values;
		/// on a short file size is set to the rows actually read and false is returned.
		/// </summary>
		public bool Read(ref int[] buffer, ref int size)
		{
			ulong i, end, b;
			string line = "";

			// check that chan and file fields are set
			if (m_Info.file != true || m_Info.chan != true)
				return false;

			// check if file exists
			if (!File.Exists(m_Info.filename))
				return false;

			b = 0;

			// set start and end points of reading
			end = m_Info.pos + (ulong)size;

			// open file if needed.
			if( m_Info.open == false )
			{
				if (OpenTextFile() == false)
					return false;

			}


			// read data from file into buffer, stop as soon as size is met.
			try { 
				for (i = m_Info.pos; i < end; i++)
				{
					// read line from file.
					if ((line = sr.ReadLine()) != null)
					{
						// convert each line to; using commas as a separator.
						int length = 0;
						int index = 0;
						int index1 = 0;
						for (int j = 0; j < m_Info.channels; j++)
						{
							length = line.Length - index1;
							index = line.IndexOf(",", index1, length);
							if (index == -1)
							{
								// The last field runs to the end of the line, so a row without a
								// trailing comma still fills its final channel; values are
								// truncated toward zero.
								buffer[b++] = (int)Convert.ToDouble(line.Substring(index1, line.Length - index1), CultureInfo.InvariantCulture);
							}
							else
							{
								buffer[b++] = (int)Convert.ToDouble(line.Substring(index1, index - index1), CultureInfo.InvariantCulture);
								index1 = index + 1;
							}
						}

					}
					else
					{
						// set end, so loop terminates.
						size = (int)(i - m_Info.pos);
						i = end;
						return false;
					}
				}

				// store position within file, ready to read next from this point.
				m_Info.pos = end;
			}
			catch
			{
				// close file and make sure open property is set to false
				m_Info.open = false;
				// After an error the reader is closed and open cleared, so the next Read opens the
				// file again from its first line while pos keeps its old value.
				sr.Close();
				return false;
			}

			return true;
		}

		public bool Read(ref float[] buffer, ref int size)
		{
			ulong i, end, b;
			string line = "";

			// check that chan and file fields are set
			if (m_Info.file != true || m_Info.chan != true)
				return false;

			// check if file exists
			if (!File.Exists(m_Info.filename))
				return false;

			b = 0;

			// set start and end points of reading
			end = m_Info.pos + (ulong)size;

			// open file if needed.
			if (m_Info.open == false)
			{
				if (OpenTextFile() == false)
					return false;

			}


			// read data from file into buffer, stop as soon as size is met.
			try
			{
				for (i = m_Info.pos; i < end; i++)
				{
					// read line from file.
					if ((line = sr.ReadLine()) != null)
					{
						// convert each line to; using commas as a separator.
						int length = 0;
						int index = 0;
						int index1 = 0;
						for (int j = 0; j < m_Info.channels; j++)
						{
							length = line.Length - index1;
							index = line.IndexOf(",", index1, length);
							// Unlike the int version, a field not followed by a comma is read as
							// 0, so rows need a trailing comma as WriteFile produces.
							if (index == -1)
							{
								buffer[b++] = 0;
							}
							else
							{
								buffer[b++] = (float)Convert.ToDouble(line.Substring(index1, index - index1), CultureInfo.InvariantCulture);
								index1 = index + 1;
							}
						}

					}
					else
					{
						// set end, so loop terminates.
						size = (int)(i - m_Info.pos);
						i = end;
						return false;
					}
				}

				// store position within file, ready to read next from this point.
				m_Info.pos = end;
			}
			catch
			{
				// close file and make sure open property is set to false
				m_Info.open = false;
				sr.Close();
				return false;
			}

			return true;
		}

		public bool CloseDataFile()
		{
			if (m_Info.open == true)
			{
				sr.Close();
				m_Info.open = false;
			}

			return true;
		}

		private bool OpenTextFile()
		{
			// Throws if the file cannot be opened; the return value is always true.
			sr = new StreamReader(m_Info.filename);
			m_Info.open = true;

			return true;
		}

	}
}
