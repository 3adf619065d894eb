// Stand-in for the phone's accelerometer: each line typed on the console, "x y z" in g, is one reading.
using System.Globalization;
using Microsoft.Maui.Devices.Sensors;

namespace UIArt01.Phone;

/// <summary>
/// Each reading is a line "x y z" in g, as typed on the console.
/// </summary>
public class PhoneAccelerometer : IAccelerometer
{
    public bool IsSupported => true;
    public bool IsMonitoring { get; private set; }
    public event EventHandler<AccelerometerChangedEventArgs> ReadingChanged;

    public void Start(SensorSpeed sensorSpeed) => IsMonitoring = true;
    public void Stop() => IsMonitoring = false;

    /// <summary>
    /// Hands the reading to the app while it monitors; a line that is not three numbers is refused.
    /// </summary>
    public bool Read(string line)
    {
        var reading = line.Split(' ', StringSplitOptions.RemoveEmptyEntries)
            .Select(value => double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var number) ? number : double.NaN)
            .ToArray();
        if (reading.Length != 3 || reading.Any(double.IsNaN))
        {
            Console.WriteLine("Accelerometer: type three numbers in g, such as 1 0 -1");
            return false;
        }
        if (IsMonitoring)
        {
            ReadingChanged?.Invoke(this, new AccelerometerChangedEventArgs(new AccelerometerData(reading[0], reading[1], reading[2])));
        }
        return true;
    }

    public event EventHandler ShakeDetected { add => throw new NotImplementedException(); remove => throw new NotImplementedException(); }
}
