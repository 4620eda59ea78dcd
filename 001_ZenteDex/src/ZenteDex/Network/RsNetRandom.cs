/*
 * Random helpers for network code. Plain numbers, range floats and weighted picks share one
 * System.Random, while hex strings come from the cryptographic provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

namespace ZenteDex.Network
{
	public static class RsNetRandom
	{	
		/// <summary>
		/// A single shared instance; every numeric helper below draws from it.
		/// </summary>
		static Random m_random = new Random();

		/// <summary>
		/// min 이상 max 미만의 int 랜덤값을 반환합니다.
		/// </summary>
		public static int CreateRandomNumber(int min, int max)
		{
			return m_random.Next(min, max);
		}

		/// <summary>
		/// min 이상 max 이하의 float 랜덤값을 반환합니다.
		/// </summary>
		public static float CreateRandomSingle(float min, float max)
		{
			// Dividing 0..999999 by 999999 gives a point from 0.0 to 1.0 inclusive, so max is
			// reachable; for example, with min 2 and max 4, a draw of 499999 gives about 3.0.
			float point = CreateRandomNumber(0, 1000000) / 999999.0f;
			return min + (max - min) * point;
		}


		/// <summary>
		/// num_bytes 에 해당하는 string 랜덤값을 반환합니다.
		/// </summary>
		public static string CreateRandomString(int num_bytes)
		{
			RNGCryptoServiceProvider rand = new RNGCryptoServiceProvider();
			byte[] buffer = new byte[num_bytes];
			rand.GetBytes(buffer);
			// Each byte becomes two uppercase hex characters, so the string is twice num_bytes
			// long.
			return BytesToHexString(buffer);
		}

		static string BytesToHexString(byte[] bytes)
		{
			StringBuilder buff = new StringBuilder(64);
			for (int i = 0; i < bytes.Length; ++i)
			{
				buff.Append(string.Format("{0:X2}", bytes[i]));
			}
			return buff.ToString();
		}

		/// <summary>
		/// Weighted pick: the draw walks the weights, subtracting each one until the remainder
		/// falls below a weight. For example, with weights {10, 30, 60} the total is 100, and a
		/// draw of 35 becomes 25 after the first weight, which is below 30, so index 1 is returned.
		/// </summary>
		public static int SelectChance(params int[] Chances)
		{
			if (Chances == null)
				return 0;

			//확률의 총합(모두 정수임)
            int total_sum = 0;
            for (int i = 0; i < Chances.Length; i++)
            {
                total_sum += Chances[i];
            }

			//랜덤값
            int temp_number = CreateRandomNumber( 0, total_sum);


			//결과 계산
            for (int i = 0; i < Chances.Length; i++)
            {
                if (temp_number < Chances[i])
                {
					return i;
                }
                else
                {
					temp_number -= Chances[i];
                }
            }

			// Reached when no weight exceeds the remainder, for example with an empty array or
			// all-zero weights, where Next(0, 0) returns 0.
			return 0;
		}

		/// <summary>
		/// Same algorithm as the params overload, applied to a List.
		/// </summary>
		public static int SelectChance(List<int> Chances)
		{
			if (Chances == null)
			return 0;

			//확률의 총합(모두 정수임)
			int total_sum = 0;
			for (int i = 0; i < Chances.Count; i++)
			{
			    total_sum += Chances[i];
			}

			//랜덤값
			int temp_number = CreateRandomNumber( 0, total_sum);

			//결과 계산
			for (int i = 0; i < Chances.Count; i++)
			{
			    if (temp_number < Chances[i])
			    {
					return i;
			    }
			    else
			    {
					temp_number -= Chances[i];
			    }
			}

			return 0;
		}
	}
}
