/*
 * Stores one tick of a player's input and bit-packs a run of consecutive samples from a ring
 * buffer. Unpack must read fields in exactly the order and widths Pack writes them: a 16-bit first
 * tick and a 4-bit count, then per sample movement, aim, world-tick lag, buttons, shot target,
 * compressed aim and the grenade flag. Optional fields are preceded by presence bits.
 * CopyToComponent moves a decoded sample into the Input component that ControlSystem consumes.
 */
using System;



using Aftermath.Common.Packer;


namespace Aftermath.Common.Input
{
	public sealed class Sample
	{
		/// <summary>
		/// The button field is as many bits wide as Buttons has names.
		/// </summary>
		private static readonly int ButtonsAmount = Enum.GetNames(typeof(Buttons)).Length;



		// angle steps per full turn

		private const uint IntegerAngles = 1000;



		public uint WorldTick;

		public uint PlayerSimulationTick;

		public MovementMagnitude MovementMagnitude;

		public float MovementAngle;

		public AimMagnitude AimMagnitude;

		public float AimAngle;

		public Buttons Buttons;

		public uint ShotTarget;

		/// <summary>
		/// Value is normalized in the range [0, 1]
		/// </summary>
		public float AimMagnitudeCompressed;

		/// <summary>
		/// Indicates Grenade state, true if Grenade is Canceled.
		/// </summary>
		public bool GrenadeIsCanceled;


		public void CopyToComponent(Input c)

		{

			c.MovementMagnitude = MovementMagnitude;

			c.MovementAngle = MovementAngle;

			c.AimMagnitude = AimMagnitude;

			c.AimAngle = AimAngle;

			c.Buttons = Buttons;

			c.Time = PlayerSimulationTick;

			c.WorldTime = WorldTick;

			c.ShotTargetId = ShotTarget;

			c.AimMagnitudeCompressed = AimMagnitudeCompressed;

			c.GrenadeIsCanceled = GrenadeIsCanceled;
		}


		// for ArraySegment // one player

		public static void Pack(Sample[] samples, int time0, int count, BitPacker packer)
		{
			// Only the low 16 bits of the first tick go on the wire, so Unpack's
			// PlayerSimulationTick repeats after 65536. The count must fit in 4 bits, 0 to 15.
			packer.PackUInt32(samples[time0 % samples.Length].PlayerSimulationTick, 16);

			packer.PackByte((byte)count, 4);



			for (var i = 0; i < count; i++)

			{

				// Samples are indexed by tick modulo the array length, which makes the array a
				// ring.
				var sample = samples[(time0 + i) % samples.Length];



				packer.PackByte((byte)sample.MovementMagnitude, 2);

				// The angle is sent only when moving. Unpack tests the raw magnitude against zero,
				// which pairs with this only while Stop and Off have value zero.
				if (sample.MovementMagnitude != MovementMagnitude.Stop)

				{

					packer.PackUInt32(AngleToInt(sample.MovementAngle), 10);

				}

				packer.PackByte((byte)sample.AimMagnitude, 1);

				if (sample.AimMagnitude != AimMagnitude.Off)

				{

					packer.PackUInt32(AngleToInt(sample.AimAngle), 10);

				}
				

				// The world tick is sent as lag behind the sample's tick, capped at 63. Example:
				// tick 200 and WorldTick 190 sends 10, and Unpack restores 190. A lag of 80 is
				// sent as 63 and restores 137.
				packer.PackByte((byte)Math.Min(time0 + i - sample.WorldTick, 63), 6);



				// The first sample always carries its buttons, so Unpack can copy from the
				// previous slot for later samples.
				if (i > 0 && sample.Buttons == samples[(time0 + i - 1) % samples.Length].Buttons)

				{

					packer.PackByte(0, 1);

				}

				else

				{

					packer.PackByte(1, 1);

					packer.PackUInt32((uint)sample.Buttons, ButtonsAmount);

				}



				if (sample.ShotTarget != 0)

				{

					packer.PackByte(1, 1);

					packer.PackUInt32(sample.ShotTarget, 32);

				}

				else

				{

					packer.PackByte(0, 1);

				}



				if (Math.Abs(sample.AimMagnitudeCompressed) >= float.Epsilon)
				{
					packer.PackByte(1, 1);

					var min = 0f;
					var max = 1f;
					var step = 0.001f;
					// The value is truncated to a 0.001 step, for example 0.5 becomes about 500.
					// Zero is sent as just the absent flag.
					var v = (sample.AimMagnitudeCompressed - min) / step;
					packer.PackUInt32((uint) v, CalcFloatRangeBits(min, max, step));
				}
				else
				{
					packer.PackByte(0, 1);
				}

				packer.PackBool(sample.GrenadeIsCanceled);
			}

		}


		// for ArraySegment // one player

		public static void Unpack(Sample[] samples, out int maxTime, BitUnpacker unpacker)
		{
			var time0 = unpacker.UnpackUInt32(16);

			var count = unpacker.UnpackByte(4);



			for (uint i = 0; i < count; i++)
			{

				var item = samples[(time0 + i) % (uint)samples.Length];
				item.PlayerSimulationTick = time0 + i;

				item.MovementMagnitude = (MovementMagnitude)unpacker.UnpackByte(2);

				item.MovementAngle = item.MovementMagnitude == 0 ? 0.0f : IntToAngle(unpacker.UnpackUInt32(10));

				item.AimMagnitude = (AimMagnitude)unpacker.UnpackByte(1);

				item.AimAngle = item.AimMagnitude == 0 ? 0.0f : IntToAngle(unpacker.UnpackUInt32(10));

				item.WorldTick = time0 + i - unpacker.UnpackByte(6);



				if (unpacker.UnpackByte(1) == 1)

				{

					item.Buttons = (Buttons)unpacker.UnpackUInt32(ButtonsAmount);

				}

				else

				{

					// This depends on the previous slot having been filled earlier in this same
					// loop.
					item.Buttons = samples[(time0 + i - 1) % (uint)samples.Length].Buttons;

				}



				item.ShotTarget = unpacker.UnpackByte(1) == 0 ? 0 : unpacker.UnpackUInt32(32);



				if (unpacker.UnpackByte(1) == 1)
				{
					var min = 0f;
					var max = 1f;
					var step = 0.001f;
					item.AimMagnitudeCompressed = min + step * unpacker.UnpackUInt32(CalcFloatRangeBits(min, max, step));
				}
				else
				{
					item.AimMagnitudeCompressed = 0f;
				}

				item.GrenadeIsCanceled = unpacker.UnpackBool();
			}

			// maxTime is the last tick written. With a count of 0 it is one before time0.
			maxTime = (int)time0 + count - 1;

		}



		public static uint AngleToInt(float a)
		{
			// Maps radians to 1000 steps, with 0 becoming 500, π/2 becoming 750 and -π becoming 0.
			// The cast truncates toward zero.
			var i = (int)(a / Math.PI * (IntegerAngles / 2)) + IntegerAngles / 2;
			return (uint)i;
		}



		public static float IntToAngle(uint a)
		{
			var i = (int)a;
			// This is the inverse of AngleToInt, so 750 becomes (750 − 500) / 500 · π = π/2.
			return (i - IntegerAngles / 2) / (float)(IntegerAngles / 2) * (float)Math.PI;
		}


		private static int CalcFloatRangeBits(float min, float max, float step)
		{
			var amount = Math.Ceiling((double) ((max - min) / step));
			return BitMath.CalcUsedBits((uint) amount);
		}
	}
}
