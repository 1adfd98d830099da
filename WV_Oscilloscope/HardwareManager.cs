/*
 * Streams samples from one board through an EDREApi shared by every HardwareManager. Configure
 * sets channels, gains, clock and range and fixes the block size; Start may open a stream file,
 * then starts conversion and launches a polling thread; Stop halts both. The thread fills a static
 * buffer and raises a ready flag that GetData clears after copying. m_datamutex guards the buffer
 * and flag, and m_runmutex guards the run flag.
 */
using System;
using System.Collections.Generic;
using EDRE;
using System.Threading;
using radDSP;

namespace WV_Oscilloscope
{
    /// <summary>
    /// Drives one acquisition board: Configure must succeed (CONFIG) before Start, and Start sets
    /// RUN until Stop resets it to STOP.
    /// </summary>
    public class HardwareManager
    {

        #region API declaration

        #region Hardware var

        public static int MAXBUFFERSIZE = 100000;
        private static EDREApi m_api = new EDREApi();
        private Thread m_hardwarethread;
        private static bool m_run;
        /// <summary>
        /// Set by the thread when m_data holds an unread block and cleared by GetData, both under
        /// m_datamutex.
        /// </summary>
        private static bool m_dataready;
        private STATUS m_status;
        private int m_serialnumber;
        private int m_frequency;
        private int m_clocksource;
        private int m_burst;
        private int m_range;
        private int m_listsize;
        private int[] m_gainlist = new int[64];
        private int[] m_chanlist = new int[64];

        #endregion

        #region Thread var

        private static int[] m_data = new int[HardwareManager.MAXBUFFERSIZE];
        /// <summary>
        /// Samples per block, a whole number of scans, set by Configure and read by the thread.
        /// </summary>
        private static int m_datasize;
        private static Mutex m_datamutex = new Mutex();
        private static Mutex m_runmutex = new Mutex();

        #endregion

        #region Disk var
        private bool m_filestatus;
        private int m_filemode;
        private char[] m_filename = new char[200];

        #endregion

        #endregion

        /// <summary>
        /// Loops at least once, and then until m_run is false. A block is read only once the unread
        /// count reaches m_datasize, and exactly that many samples are taken, so any extra samples
        /// stay queued for the next pass.
        /// </summary>
        public static void ThreadProc()
        {
            bool run;
            int size;
            
            do
            {
                size = m_api.Query(QUERY.ADUNREAD, 0);

                if (size >= m_datasize)
                {
                    size = m_datasize;
                    // Holding the mutex during the read keeps GetData from copying a half-written
                    // block.
                    m_datamutex.WaitOne();
                    m_api.ADGetData(m_data, ref size);
                    m_dataready = true;
                    m_datamutex.ReleaseMutex();

                }
                else if (m_api.Query(QUERY.ADFIFOOVER, 0) != 0)
                {
                    size = 0;
                }

                Thread.Sleep(1);

                m_runmutex.WaitOne();
                run = m_run;
                m_runmutex.ReleaseMutex();

                
            }
            while (run);
        }

        public void SetSerialNumber(int serialnumber)
        {
            m_api.SerialNumber = serialnumber;
        }
        
        public bool Start()
        {
            int result;

            // Starts only from the configured state; a running or unconfigured board returns false.
            if (m_status == STATUS.CONFIG)
            {
                // A new thread is made on each Start, because a finished Thread cannot be started
                // again.
                m_hardwarethread = new Thread(new ThreadStart(ThreadProc));
                m_hardwarethread.Name = "WV2 Oscilloscope stream";

                m_runmutex.WaitOne();
                m_run = true;
                m_runmutex.ReleaseMutex();

                // A recording whose stream file does not open is not started.
                if(m_filestatus == true)
                {
                    result = m_api.ADOpenStreamFile(m_filemode, m_filename);
                    if (result != ERROR.EDRE_OK)
                        return false;
                }

                result = m_api.ADStart();
                if (result == ERROR.EDRE_OK)
                {
                    // The thread starts only after ADStart succeeds; on failure status stays
                    // CONFIG and Start may be retried.
                    m_hardwarethread.Start();
                    m_status = STATUS.RUN;
                    return true;
                }
                if (m_filestatus == true)
                    m_api.ADCloseStreamFile();
            }

            return false;
        }

        public bool Stop()
        {
            try
            {
                m_api.ADStop();

                // Clearing m_filestatus means a later Start records only after another SavetoDisk
                // call.
                if (m_filestatus == true)
                {
                    m_filestatus = false;
                    m_api.ADCloseStreamFile();
                }

                m_runmutex.WaitOne();
                m_run = false;
                m_runmutex.ReleaseMutex();
                m_status = STATUS.STOP;

                // Waits at most 10 ms and returns false if the thread is still looping; any
                // exception, as when no Start ever made a thread, is caught and reported as true.
                return m_hardwarethread.Join(10);
            }
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// Refused with EDRE_HW_BUSY while running. chan and gain must hold at least size entries,
        /// and size may not pass 64. On success freq becomes the rate ADConfig settled on and
        /// status becomes CONFIG; on failure both stay unchanged.
        /// </summary>
        public int Configure(int sn, ref int freq, int clk, int burst, int range, int[] chan, int[] gain, int size)
        {

            if (m_status == STATUS.RUN)
                return ERROR.EDRE_HW_BUSY;

            m_serialnumber = sn;
            m_frequency = freq;
            m_clocksource = clk;
            m_burst = burst;
            m_range = range;

            int i;
            for (i = 0; i < size; i++)
            {
                m_gainlist[i] = gain[i];
                m_chanlist[i] = chan[i];
            }
            m_listsize = size;

            // Block size is 3000 scans, raised to a tenth of a second at the requested rate when
            // that is larger, rounded down to whole scans. For example, 4 channels at 200000 give
            // 12000, which is raised to 20000; 3 channels at 2000000 give 199998, which the cap
            // below cuts to 99999.
            m_datasize = 3000 * m_listsize;

            if (m_datasize < m_frequency / 10)
            {
                m_datasize = (m_frequency / 10) / m_listsize * m_listsize;
            }
            // A block never passes the buffer it is read into, and still holds whole scans.
            if (m_datasize > MAXBUFFERSIZE)
                m_datasize = MAXBUFFERSIZE / m_listsize * m_listsize;

            m_api.SerialNumber = m_serialnumber;

            int result = m_api.ADConfig(ref m_frequency, m_clocksource, m_burst, m_range, m_chanlist, m_gainlist, m_listsize);

            if (result == ERROR.EDRE_OK)
            {
                freq = m_frequency; 
                m_status = STATUS.CONFIG;
            }

            return result;
        }

        /// <summary>
        /// Returns EDRE_FAIL if no block has arrived since the last call. Otherwise copies all
        /// MAXBUFFERSIZE entries of m_data, so buf must be at least that long or CopyTo throws.
        /// </summary>
        public int GetData(ref int[] buf, int size)
        {
            m_datamutex.WaitOne();
            if (m_dataready == false)
            {
                m_datamutex.ReleaseMutex();
                return ERROR.EDRE_FAIL;
            }

            m_dataready = false; // The hardwarethread now can recover and overwrite the local buffer
            m_data.CopyTo(buf, 0); // Copy from local buffer
            m_datamutex.ReleaseMutex();

            return ERROR.EDRE_OK;
        }

        public int GetStatus()
        {
            return (int)m_status;
        }

        /// <summary>
        /// Only records the choice for the next Start; name must fit the 200-char buffer or CopyTo
        /// throws.
        /// </summary>
        public int SavetoDisk(bool status, int mode, char[] name)
        {
            m_filestatus =  status;
            m_filemode = mode;
            // A shorter name must not keep the end of the one before it.
            Array.Clear(m_filename, 0, m_filename.Length);
            name.CopyTo(m_filename, 0);
            return 0;
        }

        public int PowerSpectrumCalc(ref double[] data, ref double[] freq, ref double[] uvolts,
                                           ref double min, ref double max, double delta, int type, int length)
        {
            FastFourierTransform fft=new FastFourierTransform();
            fft.PowerSpectrum_calc(ref data, ref freq, ref uvolts, ref min, ref max, delta, type, length);
            return 0;
        }
    }
}
