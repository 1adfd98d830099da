/*
 * Low-pass filters a sample series, with FilterType choosing the method: 0 convolves with a
 * Hamming-weighted sinc kernel, 2 runs a four-pole recursive filter forward and then backward, and
 * values outside 0 to 3 return false. The cutoff and kernel length come from the setters, with
 * defaults of 0.1 and 100, and highpass reuses the windowed-sinc path.
 */
using System;

namespace radDSP
{
    public class lowpass : filter_interface
    {
        private int _filtertype;
        private double _fc = 0.1;
        private int _m = 100;
        public lowpass() { }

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
            double a0, a1, a2, a3, a4;
            long index;
            double cutoff = _fc;
            double b;
            
            // Four cascaded one-pole stages: the coefficients expand (1 − b·z⁻¹)⁴. The feedback
            // terms sum to 1 − (1 − b)⁴, so DC gain is 1. For cutoff 0.1, b ≈ 0.236 and a0 ≈
            // 0.341.
            b = System.Math.Pow(System.Math.E, (-14.445 * cutoff));
            a0 = System.Math.Pow((1 - b), 4);
            a1 = 4 * b;
            a2 = -6 * (b * b);
            a3 = (4 * (b * b * b));
            a4 = (-1 * (b * b * b * b));

            // The forward pass starts at index 4 because it reads four earlier outputs, so
            // temp[0..3] stay 0.
            for (index = 4; index < length; index++)
            {
                temp[index] = a0 * signal[index] + a1 * temp[index - 1] + a2 * temp[index - 2] + a3 * temp[index - 3] + a4 * temp[index - 4];
            }

            // The backward pass filters the forward output again. It reads up to index + 4, so it
            // starts at length - 5 from the last four forward values; length must be at least 5.
            for (index = length - 4; index < length; index++)
            {
                filtered[index] = temp[index];
            }
            for (index = length - 5; index > 0; index--)
            {
                filtered[index] = a0 * temp[index] + a1 * filtered[index + 1] + a2 * filtered[index + 2] + a3 * filtered[index + 3] + a4 * filtered[index + 4];
            }

            // The backward loop stops before index 0, so the first sample copies its neighbour.
            filtered[0] = filtered[1];
            return true;
        }

        private bool MOVING_AVERAGE(ref double[] signal, ref double[] filtered, ref long length)
        {
            return true;
        }
        private bool WINDOWED_SINC(ref double[] signal, ref double[] filtered, ref long length)
        {
            long i = 0;
            long j = 0;
            double temp = 0;
            double pi = 3.1415927F;

            double fc = _fc;
            long m = _m;
            double[] h = new double[m];

            // Fills only the first m/2 kernel taps, each a sinc term weighted by a Hamming curve.
            for (i = 0; i < m / 2; i++)
            {
                if (i - (m / 2) == 0)
                    h[i] = 2 * pi * fc;
                if (i - (m / 2) != 0)
                    h[i] = (System.Math.Sin(2 * pi * fc * (i - (m / 2))) / (i - (m / 2)));

                h[i] = h[i] * (0.54 - 0.46 * System.Math.Cos((2.0 * pi * i) / (m)));
            }

            temp = 0;
            // Dividing the taps by their sum gives the kernel a DC gain of 1.
            for (i = 0; i < m / 2; i++)
            {
                temp += h[i];
            }

            for (i = 0; i < m / 2; i++)
            {
                h[i] = h[i] / temp;
            }

            // Convolution starts at m/2 so that j − i never goes below 0; for m = 100, output
            // begins at index 50.
            for (j = (m / 2); j < length; j++)
            {
                filtered[j] = 0;
                for (i = 0; i < (m / 2); i++)
                {
                    filtered[j] = filtered[j] + (signal[j - i] * h[i]);
                }
            }
            return true;
        }
    }
}
