/*
 * Writes integer or float samples to a CSV file, one row per channels values, across any number of
 * calls. The first WriteHeader or AddToFile after construction or CloseFile starts the file: it
 * truncates it, or with Append set adds a blank line to it. Every call then reopens the file for
 * appending and closes it before returning. The created and channelcount fields carry state
 * between calls, so one row may span several AddToFile calls.
 */
using System;
using System.Globalization;
using System.IO;

namespace FileCSV
{
	public class WriteFile
	{
		/// <summary>
		/// created decides between starting the file and adding to it; channelcount is the column
		/// of the next value in the current row, from 0 to channels-1.
		/// </summary>
		private struct INFO
		{
			public bool timestamp;
			public string filename;	// name of file
			public bool created;	// file has been created or opened for adding
			public bool append;	// append to existing file
			public int channelcount;

		}
		private INFO m_Info;

		#region contruction
		public WriteFile()
		{
			this.m_Info.append = false;
			this.m_Info.created = false;
			this.m_Info.channelcount = 0;
			this.m_Info.filename = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\" + "default.CSV";

		}
		public WriteFile(string name)
		{
			this.m_Info.append = false;
			this.m_Info.created = false;
			this.m_Info.channelcount = 0;
			this.CheckFilename(ref name);
			this.m_Info.filename = name;
		}
		public string FileName
		{
			get
			{
				return this.m_Info.filename;
			}
			set
			{
				this.CheckFilename(ref value);
				this.m_Info.filename = value;
			}
		}

		/// <summary>
		/// No stream stays open between calls, so this only resets state; the next write starts the
		/// file again.
		/// </summary>
		public void CloseFile()
		{
			m_Info.created = false;
			m_Info.channelcount = 0;
		}
		#endregion


		public bool WriteHeader(string headertxt)
		{
			StreamWriter sw;

			try
			{
				if (m_Info.created == false)
				{
					// created is set before the file is touched, so if creation throws, a later
					// call appends instead of recreating.
					m_Info.created = true;
					if (m_Info.append == false)
						sw = File.CreateText(m_Info.filename);
					else
					{
						sw = File.AppendText(m_Info.filename);
						sw.WriteLine();
					}

					sw.Close();
				}

				using (sw = File.AppendText(m_Info.filename))
				{
					sw.WriteLine(headertxt);
				}

			}
			catch
			{
				return false;
			}

			return true;
		}

		public bool AddToFile(ref int[] buffer, ulong size, int channels)
		{
			StreamWriter sw;
			ulong i;

			try
			{
				if (m_Info.created == false)
				{
					m_Info.created = true;
					if (m_Info.append == false)
						sw = File.CreateText(m_Info.filename);
					else
					{
						sw = File.AppendText(m_Info.filename);
						sw.WriteLine();
					}

					sw.Close();
				}

				using (sw = File.AppendText(m_Info.filename))
				{
					for (i = 0; i < size; i++)
					{
						// Every value gets a trailing comma, the last in a row too. With channels
						// 3 and size 7, values 0-2 and 3-5 form rows, and value 6 starts a row the
						// next call continues.
						if (m_Info.channelcount < (channels - 1))
						{
							sw.Write(buffer[i].ToString() + ',');
							m_Info.channelcount++;

						}
						else
						{
							sw.WriteLine(buffer[i].ToString() + ',');
							m_Info.channelcount = 0;
						}
					}
				}
			}
			catch
			{
				return false;
			}

			return true;
		}

		public bool AddToFile(ref float[] buffer, ulong size, int channels)
		{
            DateTime tod;
			StreamWriter sw;
			ulong i;

			try
			{
				if (m_Info.created == false)
				{
					m_Info.created = true;
					if (m_Info.append == false)
						sw = File.CreateText(m_Info.filename);
					else
					{
						sw = File.AppendText(m_Info.filename);
						sw.WriteLine();
					}

					sw.Close();
				}

				using (sw = File.AppendText(m_Info.filename))
				{
					for (i = 0; i < size; i++)
					{
						// The time, in the current culture's format, is written before every
						// value, not once per row.
						if( m_Info.timestamp )
						{
							tod = System.DateTime.Now;
							sw.Write(tod.ToString() + ',');
						}
						if (m_Info.channelcount < (channels - 1))
						{
							// Invariant culture keeps the decimal point a dot, so it cannot clash
							// with the comma separator.
							sw.Write(buffer[i].ToString(CultureInfo.InvariantCulture) + ',');
							m_Info.channelcount++;

						}
						else
						{
							sw.WriteLine(buffer[i].ToString(CultureInfo.InvariantCulture) + ',');
							m_Info.channelcount = 0;
						}
					}
				}
			}
			catch
			{
				return false;
			}

			return true;
		}

		// NOTE: call this when filename is changed
		private void CheckFilename(ref string name)
		{
			char[] ch = ".".ToCharArray();
			int index;
			string newstr = ".CSV";

			// The extension starts at the last dot of the file name; dots in its folders do not
			// count. The last character is left out of the search and a dot at the start of the
			// file name is treated as no dot, so ".x" becomes ".x.CSV".
			int start = name.LastIndexOfAny(@"\/".ToCharArray()) + 1;
			// For "data.txt", start is 0 and the last dot is at 4, giving "data.CSV"; "log" has no
			// dot and becomes "log.CSV".
			index = name.Substring(0, name.Length - 1).LastIndexOfAny(ch);
			if (index <= start)
				index = name.Length;

			name = name.Substring(0, index) + newstr;

		}

		public bool Append
		{
			get
			{
				return m_Info.append;
			}
			set
			{
				m_Info.append = value;
			}
		}

        public bool TimeStamp 
        {
            get
            {
                return m_Info.timestamp;
            }
            set
            {
                m_Info.timestamp = value;
            }
        }
	}
}
