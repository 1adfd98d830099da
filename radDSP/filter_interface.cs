/*
 * Common setter-then-Calculate contract shared by the low-pass and high-pass filters.
 */
namespace radDSP
{
    public interface filter_interface
    {
        void FilterType(int val);

        void CuteoffFrequency(double val);

        void FilterLength(int val);

        bool Calculate(ref double[] signal, ref double[] filtered, ref long length);
    }
}
