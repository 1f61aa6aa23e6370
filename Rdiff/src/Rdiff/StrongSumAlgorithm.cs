/*
 * Lists the two hash algorithms for strong sums: MD4 and MD5.
 */
namespace Rdiff
{
    public enum StrongSumAlgorithm
    {
        STRONG_SUM_ALGORITHM_MD4,
        STRONG_SUM_ALGORITHM_MD5
    }
}
