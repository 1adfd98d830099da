/*
 * Finds an acquisition board and builds the option lists a settings screen can offer for it.
 * GetDeviceInfo selects a device and keeps its serial number. It then has ReadDevice turn the
 * board's numeric codes for ranges, input modes, trigger sources, trigger modes and clocks into
 * text lists on ChanGlob and DevGlob. Last, it fills the caller's device record and one channel
 * record per analog input. SaveDeviceInfo and LoadDeviceInfo return EDRE_OK and do nothing else.
 */
using System;
using EDRE;

namespace WV_Oscilloscope
{
    public class WVConfig
    {

        /// <summary>
        /// Room for 64 Channel objects; GetDeviceInfo fills one for each analog input.
        /// </summary>
        private Channel[] _chan = new Channel[64];
        private Device _dev = new Device();

        public WVConfig()
        {
        }

        public int SaveDeviceInfo()
        {
            return ERROR.EDRE_OK;
        }

        public int LoadDeviceInfo()
        {
            return ERROR.EDRE_OK;
        }

        /// <summary>
        /// Serial number of the selected board; GetDeviceInfo sets it before calling ReadDevice,
        /// which opens its own EDREApi on it.
        /// </summary>
        int sn;

        /// <summary>
        /// Each of the five lists is sized by a count query, with a negative count read as an empty
        /// list, and then filled by index. A code outside the switch cases leaves that entry null,
        /// and each call replaces the lists built before.
        /// </summary>
        private void ReadDevice()
        {
            int i,size,range,mode;
            EDREApi api = new EDREApi();

            api.SerialNumber = sn;

            size = api.Query(QUERY.ADNUMRANGES, 0);
            if (size < 0)
                size = 0;

            ChanGlob._RangeList = new string[size];

            for (i = 0; i < size; i++)
            {
                // A range of exactly 1000 stays in millivolts and reads "0-1000 / ±500 mV".
                range = api.Query(QUERY.ADRANGES, i);
                // Ranges come back in millivolts. Above 1000 they are shown in volts, e.g. 5000
                // gives "0-5 / ±2.5 V".
                if (range > 1000)
                    ChanGlob._RangeList[i] = "0-" + range / 1000.0 + " / ±" + range / 2000.0 + " V";
                else
                    ChanGlob._RangeList[i] = "0-" + range + " / ±" + range / 2.0 + " mV";
            }

            size = api.Query(QUERY.ADNUMMODES, 0);
            if (size < 0)
                size = 0;

            ChanGlob._ModeList = new string[size];

            for (i = 0; i < size; i++)
            {
                mode = api.Query(QUERY.ADMODES, i);
                switch (mode)
                {
                    case 0:
                        ChanGlob._ModeList[i] = "Single ended, Unipolare";
                        break;
                    case 1:
                        ChanGlob._ModeList[i] = "Single ended, Bipolare";
                        break;
                    case 2:
                        ChanGlob._ModeList[i] = "Differential ended, Unipolare";
                        break;
                    case 3:
                        ChanGlob._ModeList[i] = "Differential ended, Bipolare";
                        break;
                }
            }

            size = api.Query(QUERY.ADNUMTRIG, 0);
            if (size < 0)
                size = 0;

            DevGlob._TriggerList = new string[size];

            for (i = 0; i < size; i++)
            {
                mode = api.Query(QUERY.ADTRIG, i);
                switch (mode)
                {
                    case 0:
                        DevGlob._TriggerList[i] = "Internal";
                        break;
                    case 1:
                        DevGlob._TriggerList[i] = "External";
                        break;
                    case 2:
                        DevGlob._TriggerList[i] = "Reference";
                        break;
                }
            }


            size = api.Query(QUERY.ADNUMTRIGMODE, 0);
            if (size < 0)
                size = 0;

            DevGlob._TriggerModeList = new string[size];

            for (i = 0; i < size; i++)
            {
                mode = api.Query(QUERY.ADTRIGMODE, i);
                switch (mode)
                {
                    case 0:
                        DevGlob._TriggerModeList[i] = "Positive Signal";
                        break;
                    case 1:
                        DevGlob._TriggerModeList[i] = "Negative Signal";
                        break;
                    case 2:
                        DevGlob._TriggerModeList[i] = "Rising Edge";
                        break;
                    case 3:
                        DevGlob._TriggerModeList[i] = "Falling Edge";
                        break;
                }
            }

            size = api.Query(QUERY.ADNUMCLK, 0);
            if (size < 0)
                size = 0;

            DevGlob._ClockList = new string[size];

            for (i = 0; i < size; i++)
            {
                mode = api.Query(QUERY.ADCLK, i);
                switch (mode)
                {
                    case 0:
                        DevGlob._ClockList[i] = "Internal";
                        break;
                    case 1:
                        DevGlob._ClockList[i] = "External";
                        break;
                    case 2:
                        DevGlob._ClockList[i] = "Undefined";
                        break;
                }
            }
        }

        /// <summary>
        /// When SelectDevice fails, its error code is returned and chan, dev and the lists are left
        /// unchanged. chan must have at least as many entries as the board has analog inputs, and
        /// each call makes new Channel objects.
        /// </summary>
        public int GetDeviceInfo(ref CHAN[] chan, ref DEV dev)
        {
            int ret;
            int i;


            ret = _dev.SelectDevice();

            if (ret == ERROR.EDRE_OK)
            {
                sn = _dev.SerialNumber;

                int size = _dev.ADChan;
                ReadDevice();

                _dev.GetDev(out dev);

                for (i = 0; i < size; i++)
                {
                    _chan[i] = new Channel(i);
                    _chan[i].GetChannel(out chan[i]);
                }
            }
            else
                return ret;

            return ERROR.EDRE_OK;
        }
    }
}
