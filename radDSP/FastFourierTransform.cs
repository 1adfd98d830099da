/*
 * Computes a windowed power spectrum of a real sample series with an in-place radix-2 FFT.
 * PowerSpectrum_calc first runs PowerSpectCalc. That step allocates the working arrays and twiddle
 * tables through InitSinTables, copies and windows the input, transforms it with Solve, folds
 * squared magnitudes into one-sided power and stores each bin's frequency in m_imag. GetData then
 * turns that state into the caller's frequency and decibel arrays. The m_ fields carry every
 * intermediate result between these steps, so they must run in that order on the same instance.
 */
using System;

namespace radDSP
{
    public class FastFourierTransform
    {
        private long m_length;
        private long m_windowtype;
        /// <summary>
        /// Twiddle tables: entry k holds the sine and cosine of 2πk/N, rebuilt for every call.
        /// </summary>
        private double[] m_sinarray;
        private double[] m_cosarray;
        /// <summary>
        /// After PowerSpectCalc, m_real holds the one-sided power of each bin and m_imag is reused
        /// to hold each bin's frequency.
        /// </summary>
        private double[] m_imag;
        private double[] m_real;
        private double[] m_data;
        /// <summary>
        /// Smallest nonzero and largest power seen, handed back by GetData.
        /// </summary>
        private double m_min, m_max;

        public FastFourierTransform() { }

        //calculate the power spectrum of the data
        public bool PowerSpectrum_calc(ref double[] data, ref double[] freq, ref double[] uvolts, ref double min, ref double max, double delta, long type, long length)
        {
            // data must hold at least length samples, and freq and uvolts at least length/2. delta
            // is the sample interval, type picks the window in WindowFFTData, and length should be
            // a power of two, because Solve counts its stages by halving it down to 1.
            if (!PowerSpectCalc(ref data, delta, type, length))
            {
                return false;
            }

            if (!GetData(ref freq, ref uvolts, ref min, ref max))
            {
                return false;
            }


            return true;
        }

        private bool PowerSpectCalc(ref double[] data, double delta, long type, long length)
        {
            m_length = length;
            m_windowtype = type;

            // Allocates m_real, m_imag and the twiddle tables at the requested length, so the copy
            // below depends on it running first.
            if (!InitSinTables())
            {
                return false;
            }

            double temp;
            double sizeSquared;
            double size;
            double scale;
            double duration;

            long i = 0;

            for (i = 0; i < m_length; i++)
            {
                m_real[i] = data[i];
            }

            WindowFFTData();

            size = m_length;
            sizeSquared = size * size;

            // Dividing by N² normalises the squared magnitudes, so that for N = 1024 each power
            // term is multiplied by about 9.5e-7.
            scale = 1.0 / (sizeSquared);

            Solve(0);            //preform 1st forward calculation

            m_real[0] = SquareAndSum(m_real[0], m_imag[0]) * scale;	/* the DC component */

            // For real input, bins i and N−i have equal magnitude, so their powers are added into
            // bin i. For N = 8, bin 7 folds into bin 1, bin 6 into bin 2 and bin 5 into bin 3,
            // leaving DC and the Nyquist bin 4 unpaired.
            for (i = 1; i < m_length / 2; i++) /* positive frequency terms */
            {
                m_real[i] = scale * (SquareAndSum(m_real[i], m_imag[i]) + SquareAndSum(m_real[m_length - i], m_imag[m_length - i]));
            }

            i = m_length / 2; /* Nyquist frequency term */

            m_real[i] = SquareAndSum(m_real[i], m_imag[i]) * scale;
            // The bin spacing is 1/duration, so N = 1024 and delta = 0.001 put bin 1 at about
            // 0.977.
            duration = size * delta;

            // min starts huge and max starts tiny so that the first real value replaces each of
            // them.
            m_min = 3.4 * System.Math.Pow(10.0, 30);
            m_max = 3.4 * System.Math.Pow(10.0, -30);

            for (i = 0; i <= m_length / 2; i++)
            {
                m_imag[i] = i / duration;

                temp = m_real[i];

                // Zero power is replaced by the current min so Log10 stays finite. Every value is
                // tested against max too, so the first, which lowers min, can also raise max.
                if (temp == 0)
                    m_real[i] = m_min;
                else if (temp < m_min)
                    m_min = temp;
                if (temp > m_max)
                    m_max = temp;

            }


            return true;
        }

        private bool GetData(ref double[] freq, ref double[] uvolts, ref double min, ref double max)
        {
            long i;

            //get the minimum and maximum using recorded extremes
            min = m_min;
            max = m_max;

            // Copies bins 0 to N/2 − 1 into the caller's frequency array.
            for (i = 0; i < m_length / 2; i++)
            {
                freq[i] = m_imag[i];
            }

                //convert the power values to decibels
            for (i = 0; i < m_length / 2; i++)
            {
                // Converts power to decibels as 10·log10, so a power of 0.01 becomes −20 dB.
                uvolts[i] = 10.0 * System.Math.Log10(m_real[i]);
            }

            return true;
        }

        /// <summary>
        /// In-place Cooley–Tukey transform over m_real and m_imag: a bit-reversal reorder, then
        /// log2 N butterfly stages using the tables from InitSinTables. A nonzero flag first
        /// divides every value by N and uses the conjugate twiddle, giving the inverse transform.
        /// </summary>
        void Solve(int flag)
        {
            long ir, kr;
            long iindx, indx, j;
            double re, im;
            long N;

            int M = 0, LE = 1;
            long LE1 = 0;

            N = m_length;

            j = 0;

            if (flag != 0)
            {
                ir = 0;
                for (iindx = 0; iindx < N; iindx++)
                {
                    m_real[iindx] = m_real[iindx] / N;
                    m_imag[iindx] = m_imag[iindx] / N;
                }
            }
            else
            {
                ir = 1;
            }

            // Swaps each index with its bit-reversed partner, with j tracking the reversed counter
            // and each pair swapped once. For N = 8, index 1 swaps with 4 and index 3 swaps with
            // 6.
            for (iindx = 0; iindx <= N - 2; iindx++)
            {
                if (iindx < j)
                {
                    re = m_real[j];
                    m_real[j] = m_real[iindx];
                    m_real[iindx] = re;

                    im = m_imag[j];
                    m_imag[j] = m_imag[iindx];
                    m_imag[iindx] = im;

                }
                kr = N / 2;

                while (kr <= j)
                {
                    j = j - kr;
                    kr = kr / 2;
                }

                j = j + kr;
            }

            // Counts the halvings of N down to 1, so N = 8 gives M = 3 stages.
            indx = 0;
            long count = N;
            while (count != 1)
            {
                indx++;
                count = (count) / 2;
            }

            M = Convert.ToInt32(indx);

            LE = 2;
            LE1 = 1;
            // Each stage combines pairs LE1 apart within blocks of size LE. The twiddle index K
            // steps by N/LE, so with LE = 4 the element j = 1 uses K = N/4, an angle of π/2.
            for (int l = 1; l <= M; l++)
            {
                long NV2 = N / (LE);
                long K = 0;
                for (j = 0; j < LE1; j++)
                {
                    iindx = j;
                    while (iindx < N)
                    {
                        indx = iindx + LE1;

                        // The first element of each block has a twiddle of 1, so no multiply is
                        // needed.
                        if (j == 0)
                        {
                            re = m_real[indx];
                            im = m_imag[indx];
                        }
                        else if (ir == 1)
                        {
                            // The forward direction multiplies by e^(−iθ).
                            re = m_real[indx] * m_cosarray[K] + m_imag[indx] * m_sinarray[K];
                            im = m_imag[indx] * m_cosarray[K] - m_real[indx] * m_sinarray[K];
                        }
                        else
                        {
                            // The inverse direction multiplies by e^(+iθ).
                            re = m_real[indx] * m_cosarray[K] - m_imag[indx] * m_sinarray[K];
                            im = m_real[indx] * m_sinarray[K] + m_imag[indx] * m_cosarray[K];

                        }

                        // Butterfly: the lower slot gets the difference and the upper slot the
                        // sum. The difference must be written first because both read the original
                        // upper value.
                        m_real[indx] = m_real[iindx] - re;
                        m_imag[indx] = m_imag[iindx] - im;
                        m_real[iindx] = m_real[iindx] + re;
                        m_imag[iindx] = m_imag[iindx] + im;
                        iindx = iindx + (LE);
                    }

                    K = K + NV2;
                }

                LE = 2 * (LE);
                LE1 = 2 * LE1;
            }

        }

        void Calc()
        {
            Solve(0);
        }

        void InvCalc()
        {
            Solve(1);
        }

        double SquareAndSum(double a, double b)
        {
            return a * a + b * b;
        }

        /// <summary>
        /// Equals 1 at the centre and falls linearly to 0 at j = 0 and at j = n − 1.
        /// </summary>
        double Parzen(double n, double j)
        {
            return 1.0 - f_abs((j - 0.5 * (n - 1.0)) / (0.5 * (n - 1.0)));
        }

        double f_abs(double val)
        {
            if (val < 0)
                return val * -1;

            return val;
        }

        double Hanning(double n, double j)
        {
            return 0.5 * (1 - System.Math.Cos((2.0 * System.Math.PI * j) / (n - 1)));
        }

        double Hamming(double n, double j)
        {
            return 0.54 - 0.46 * System.Math.Cos((2 * System.Math.PI * j) / (n - 1));
        }

        double ExactBlackman(double n, double j)
        {
            return 0.42 - 0.5 * System.Math.Cos((2 * System.Math.PI * j) / (n - 1)) + 0.08 * System.Math.Cos((4 * System.Math.PI * j) / (n - 1));
        }

        double Welch(double n, double j)
        {
            double temp;
            // Dividing by n + 1 rather than n − 1 keeps both end weights slightly above zero.
            temp = (j - .5 * (n - 1.0)) / (0.5 * (n + 1.0));
            return 1.0 - (temp * temp);
        }


        void WindowFFTData()
        {
            long i;
            for (i = 0; i < m_length; i++)
            {
                double dataWinFunc;
                switch (m_windowtype)
                {
                    // Window codes are 0 none, 1 Parzen, 2 Hanning, 3 Welch, 4 Hamming and 5 exact
                    // Blackman; any other value leaves the data unweighted.
                    case 0: dataWinFunc = 1.0; break;
                    case 1: dataWinFunc = Parzen(m_length, i); break;
                    case 2: dataWinFunc = Hanning(m_length, i); break;
                    case 3: dataWinFunc = Welch(m_length, i); break;
                    case 4: dataWinFunc = Hamming(m_length, i); break;
                    case 5: dataWinFunc = ExactBlackman(m_length, i); break;
                    default: dataWinFunc = 1.0; break;
                }

                m_real[i] = dataWinFunc * m_real[i];
                // The input is real, so every imaginary part starts at zero.
                m_imag[i] = 0;
            }
        }

        /// <summary>
        /// Sizes all working arrays to m_length, so each call starts from fresh zeroed arrays.
        /// </summary>
        bool InitSinTables()
        {

            long N;
            double twopi;

            twopi = 2 * System.Math.PI;

            N = m_length;

            m_sinarray = new double[m_length];
            m_cosarray = new double[m_length];
            m_imag = new double[m_length];
            m_real = new double[m_length];
            m_data = new double[m_length];

            double angle = 0;

            long iindx;

            angle = twopi / N;

            for (iindx = 0; iindx < N; iindx++)
            {
                m_sinarray[iindx] = System.Math.Sin(angle * iindx);
                m_cosarray[iindx] = System.Math.Cos(angle * iindx);
            }

            return true;
        }
    }
}
