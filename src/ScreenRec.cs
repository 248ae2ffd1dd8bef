/*
 * Wraps the ShareREC screen recorder as a singleton that persists across scene loads, offering
 * start, stop, pause, resume, share and delete, and pausing or resuming with application focus.
 * Audio arrives as hex strings in GetAudioBuffer, is passed to the recorder, and, as gated by
 * count, is also turned into a volume level through an FFT of its first 128 16-bit samples.
 */
using System;
using cn.sharerec;
using UnityEngine;

public class ScreenRec : MonoBehaviour
{
	public static ScreenRec instance;

	public static bool IsRecode;

	public static bool haveViedo;

	public float volume;

	private int count = 1;

	private int countTimer = 10;

	private void Awake()
	{
		// A later duplicate destroys itself so the first instance survives.
		if (instance != null)
		{
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
		instance = this;
	}

	public bool IsAvailable()
	{
		return ShareREC.IsAvailable();
	}

	public void StartRecoder()
	{
		haveViedo = false;
		ShareREC.PrepareSoundCopying(1, 44100, 2048);
		ShareREC.StartRecorder();
		// Volume and the analysis counter reset with each new recording.
		volume = 0f;
		count = 1;
		IsRecode = true;
	}

	/// <summary>
	/// Radix-2 FFT of real input, returning 10·log10 of each magnitude for the first half of the
	/// bins. size must be a power of two; for 128, stages is 7 and span starts at 64.
	/// </summary>
	public double[] FFTDb(double[] source)
	{
		int size = source.Length;
		int stages = (int)(Math.Log(size) / Math.Log(2.0));
		int span = size / 2;
		int shift = stages - 1;
		double[] real = new double[size];
		double[] imag = new double[size];
		double[] decibels = new double[span];
		double tempReal, tempImag, twiddle, angle, cos, sin;
		for (int i = 0; i < size; i++)
		{
			real[i] = source[i];
			imag[i] = 0.0;
		}
		int index = 0;
		for (int stage = 1; stage <= stages; stage++)
		{
			while (index < size)
			{
				for (int k = 1; k <= span; k++)
				{
					twiddle = BitReverse(index >> shift, stages);
					angle = 2.0 * Math.PI * twiddle / size;
					cos = Math.Cos(angle);
					sin = Math.Sin(angle);
					tempReal = real[index + span] * cos + imag[index + span] * sin;
					tempImag = imag[index + span] * cos - real[index + span] * sin;
					real[index + span] = real[index] - tempReal;
					imag[index + span] = imag[index] - tempImag;
					real[index] += tempReal;
					imag[index] += tempImag;
					index++;
				}
				index += span;
			}
			index = 0;
			shift--;
			span /= 2;
		}
		// Results come out in bit-reversed order; swapping only when reversed > index puts each
		// pair back exactly once.
		for (index = 0; index < size; index++)
		{
			int reversed = BitReverse(index, stages);
			if (reversed > index)
			{
				tempReal = real[index];
				tempImag = imag[index];
				real[index] = real[reversed];
				imag[index] = imag[reversed];
				real[reversed] = tempReal;
				imag[reversed] = tempImag;
			}
		}
		for (int l = 0; l < size / 2; l++)
		{
			// A zero magnitude gives negative infinity.
			decibels[l] = 10.0 * Math.Log10((float)Math.Sqrt(real[l] * real[l] + imag[l] * imag[l]));
		}
		return decibels;
	}

	/// <summary>
	/// Reverses the lowest nu bits of j; j=1, nu=7 gives 64.
	/// </summary>
	private int BitReverse(int j, int nu)
	{
		int value = j;
		int result = 0;
		for (int i = 1; i <= nu; i++)
		{
			int halfValue = value / 2;
			result = 2 * result + (value - 2 * halfValue);
			value = halfValue;
		}
		return result;
	}

	public void GetAudioBuffer(string buffer)
	{
		Debug.Log("GetAudioBuffer : " + buffer);
		sbyte[] signedBytes = HexByteConvert.HexStringToByteArray(buffer);
		byte[] bytes = HexByteConvert.convert(signedBytes);
		ShareREC.OfferSample(bytes, 0, bytes.Length);
		// count starts at 1 and reaches 10 on the tenth buffer, which triggers the analysis and
		// sets count to 0.
		if (count % countTimer == 0)
		{
			count = 0;
			double[] samples = new double[bytes.Length / 2];
			int sampleIndex = 0;
			for (int i = 0; i + 1 < bytes.Length; i += 2)
			{
				// Byte pairs become 16-bit samples in the machine's byte order.
				samples[sampleIndex] = BitConverter.ToInt16(bytes, i);
				sampleIndex++;
			}
			double[] frame = new double[128];
			// A buffer under 256 bytes makes this copy throw.
			Array.Copy(samples, 0, frame, 0, 128);
			double[] spectrum = FFTDb(frame);
			double sum = 0.0;
			foreach (double value in spectrum)
			{
				sum += value;
			}
			// Example: a sum of 3200 over 64 bins gives 50, minus 25 is 25, times 3.3 is 82.5; a
			// negative sum ends at 0.
			if (sum < 0.0)
			{
				sum = 0.0;
			}
			volume = (float)sum / spectrum.Length - 25f;
			volume *= 3.3f;
			if (volume < 0f)
			{
				volume = 0f;
			}
		}
		else
		{
			count++;
		}
	}

	public void StopRecoder()
	{
		if (IsRecode)
		{
			Debug.Log("screen recoder --->stop");
			ShareREC.StopRecorder();
			IsRecode = false;
		}
	}

	public void PauseRecoder()
	{
		if (IsRecode)
		{
			Debug.Log("screen recoder --->pause");
			ShareREC.PauseRecorder();
		}
	}

	public void ResumeRecoder()
	{
		if (IsRecode)
		{
			Debug.Log("screen recoder --->resume");
			ShareREC.ResumeRecorder();
		}
	}

	public void ShareRecoder()
	{
		Debug.Log("screen recoder --->share");
		ShareREC.ShowShare();
	}

	/// <summary>
	/// Recording pauses while the app loses focus and resumes when it returns.
	/// </summary>
	private void OnApplicationFocus(bool focus)
	{
		if (focus)
		{
			ResumeRecoder();
		}
		else
		{
			PauseRecoder();
		}
	}

	/// <summary>
	/// Only sets the flag; nothing is written here.
	/// </summary>
	public void Save()
	{
		haveViedo = true;
	}

	/// <summary>
	/// Deletes only the last ID in the local video list and clears haveViedo.
	/// </summary>
	public void DeleteCurrent()
	{
		haveViedo = false;
		long[] videos = ShareREC.ListLocalVideos();
		if (videos != null && videos.Length > 0)
		{
			Debug.Log("视频ID" + videos[videos.Length - 1]);
			ShareREC.DeleteLocalVideo(videos[videos.Length - 1]);
		}
	}
}
