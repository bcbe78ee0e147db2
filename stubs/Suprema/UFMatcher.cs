// Stand-in for the fingerprint SDK's matcher: a stored template matches the probe when both have
// the same size and their bytes differ by less than MaxMeanDifference on average.
using System;

namespace Suprema
{
    public class UFMatcher
    {
        const int MaxMeanDifference = 8;

        public UFM_STATUS InitResult => UFM_STATUS.OK;

        public int nTemplateType { get; set; } = UFM_TEMPLATE_TYPE.SUPREMA;

        public UFM_STATUS Identify(byte[] template, int size, byte[][] templates, int[] sizes, int count, int timeout, out int index)
        {
            index = -1;
            for (int i = 0; i < count && index == -1; i++)
            {
                if (sizes[i] != size)
                    continue;
                long difference = 0;
                for (int b = 0; b < size; b++)
                    difference += Math.Abs(template[b] - templates[i][b]);
                if (difference < (long)MaxMeanDifference * size)
                    index = i;
            }
            return UFM_STATUS.OK;
        }

        public static UFM_STATUS GetErrorString(UFM_STATUS status, out string text)
        {
            text = status == UFM_STATUS.OK ? "OK" : "Error " + (int)status;
            return UFM_STATUS.OK;
        }
    }
}
