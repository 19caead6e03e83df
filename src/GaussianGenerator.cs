/*
 * Produces normally distributed numbers with the polar Box–Muller method, caching the second value
 * of each pair so every other call skips sampling. Overloads apply a mean and deviation, reject
 * values outside an open range, or round to decimal digits.
 */
using UnityEngine;

public class GaussianGenerator {
   	FastRandom _rng = new FastRandom();
 	double? _spareValue = null;

    public double NextDouble()
    {
        float r,x, y;
        if(_spareValue != null)
        {
			r = (float)_spareValue.Value;
			_spareValue = null;
			return r;
		}

		do {
			x = 2.0f * (float)_rng.NextDouble() - 1.0f;
			y = 2.0f * (float)_rng.NextDouble() - 1.0f;
			r = x * x + y * y;										
		} while (r > 1f || r == 0f);
		float s = Mathf.Sqrt ((-2f * Mathf.Log (r)) / r);
		_spareValue = x * s;
		return y * s;
        
    }

    public float NextDouble(float mu, float sigma)
	{
		return mu + (float)NextDouble() * sigma;	
	}

    public float NextDouble(float mu, float sigma, float min, float max)
    {
        if (mu < min || mu >= max)
        {
            Debug.LogError("The mean must be within the supplied range");            
        }

        var x = mu + (float)NextDouble() * sigma;

        while (x <= min || x >= max)
        {
            x = mu + (float)NextDouble() * sigma;
        }
        return x;
    }

    public float NextDouble(float mu, float sigma, float min, float max, int roundToDigits)
    {
        return Round(NextDouble(mu, sigma, min, max), roundToDigits);
    }

    public float Round(float value, int digits)
    {
        // With digits 2, mult is 100, so 3.14159 becomes Round(314.159) / 100 = 3.14.
        float mult = Mathf.Pow(10.0f, digits);
        return Mathf.Round(value * mult) / mult;
    }
}
