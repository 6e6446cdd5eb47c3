// Stand-in of Mono.Math.BigInteger: unsigned big-endian byte arrays, handed on to System.Numerics.BigInteger.
namespace Mono.Math
{
    public class BigInteger
    {
        private readonly System.Numerics.BigInteger value;
        private BigInteger(System.Numerics.BigInteger value) { this.value = value; }
        public BigInteger(byte[] bytes) { value = new System.Numerics.BigInteger(bytes, isUnsigned: true, isBigEndian: true); }
        public BigInteger ModPow(BigInteger exp, BigInteger n) { return new BigInteger(System.Numerics.BigInteger.ModPow(value, exp.value, n.value)); }
        public static implicit operator BigInteger(int value) { return new BigInteger(new System.Numerics.BigInteger(value)); }
        public byte[] GetBytes() { return value.IsZero ? new byte[0] : value.ToByteArray(isUnsigned: true, isBigEndian: true); }
    }
}
