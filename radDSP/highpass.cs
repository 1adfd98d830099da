/*
 * High-pass filters a sample series, with FilterType choosing the method: 0 subtracts a
 * windowed-sinc low-pass from the signal, 2 runs a one-pole recursive high-pass forward and then
 * backward, and values outside 0 to 3 return false. The cutoff and kernel length come from the
 * setters, with defaults of 0.1 and 100.
 */
namespace radDSP
{
    public class highpass : filter_interface
    {
        private int _filtertype;
        private double _fc = 0.1;
        private int _m = 100;
        public highpass() { }

        public void FilterType(int val)
        {
            _filtertype = val;
        }

        public void CuteoffFrequency(double val)
        {
            _fc = val;
        }

        public void FilterLength(int val)
        {
            _m = val;
        }

        public bool Calculate(ref double[] signal, ref double[] filtered, ref long length)
        {
            switch (_filtertype)
            {
                case 0: return WINDOWED_SINC(ref signal, ref filtered, ref length);
                case 1: return MOVING_AVERAGE(ref signal, ref filtered, ref length);
                case 2: return RECURSIVE(ref signal, ref filtered, ref length);
                case 3: return CHEBYSHEV(ref signal, ref filtered, ref length);
                default: return false;
            }
        }

        private bool CHEBYSHEV(ref double[] signal, ref double[] filtered, ref long length)
        {
            return true;
        }

        private bool RECURSIVE(ref double[] signal, ref double[] filtered, ref long length)
        {
            double[] temp = new double[length];
            float b0, b1, b2;
            long index;
            // The cutoff value is used directly as the pole, so 0.1 gives b0 = 0.55, b1 = −0.55
            // and b2 = 0.1.
            float tcons = (float)_fc;

            b0 = (1 + tcons) / 2.0F;
            b1 = (-1 - tcons) / 2.0F;
            b2 = tcons;

            for (index = 1; index < length; index++)
            {
                // The forward pass starts at index 1 because it reads the previous sample, so
                // temp[0] stays 0.
                temp[index] = b0 * signal[index] + b1 * signal[index - 1] + b2 * temp[index - 1];
            }

            // The backward pass filters the forward output again, starting from its last sample.
            filtered[length - 1] = temp[length - 1];
            for (index = (length - 2); index >= 0; index--)
            {
                filtered[index] = b0 * temp[index] + b1 * temp[index + 1] + b2 * filtered[index + 1];
            }



            return true;
        }

        private bool MOVING_AVERAGE(ref double[] signal, ref double[] filtered, ref long length)
        {
            return true;
        }
        private bool WINDOWED_SINC(ref double[] signal, ref double[] filtered, ref long length)
        {
            long i;

            // Only case 0 reaches here, so the lowpass also takes its windowed-sinc path with the
            // same length and cutoff.
            lowpass lowp = new lowpass();

            lowp.FilterType(_filtertype);
            lowp.FilterLength(_m);
            lowp.CuteoffFrequency(_fc);

            lowp.Calculate(ref signal, ref filtered, ref length);

            for (i = 0; i < length; i++)
            {
                // Subtracting the low-passed output from the signal leaves the part above the
                // cutoff.
                filtered[i] = signal[i] - filtered[i];
            }

            return true;
        }
    }
}
