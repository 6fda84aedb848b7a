/*
 * Produces a machine identifier on Mono running on Unix. Through reflection it reaches a
 * hardware-extractor type and calls a network-information method, then returns the SHA-256 of the
 * result as uppercase hex. GetMachineIdOrError checks the platform, calls ReadMachineId for the
 * raw code, logs failures through HttpErrorHandler and hashes the code. GetRawMachineId skips both
 * the platform check and the hashing.
 */
using System;
using System.Security.Cryptography;
using System.Text;

internal static class MachineIdProvider
{
    private const string DummyMachineCode = "0000000000000000";

    /// <summary>
    /// Caches the platform check after the first call; null means it has not been checked yet.
    /// </summary>
    private static bool? _isMono;

    public static bool IsMonoOnUnix()
    {
        if (!_isMono.HasValue)
        {
            _isMono = Environment.OSVersion.Platform == PlatformID.Unix
                && GetType("Mono.Runtime") != null;
        }

        return _isMono.Value;
    }

    public static string GetMachineId()
    {
        string message;
        return GetMachineIdOrError(out message);
    }

    public static string GetMachineIdOrError(out string message)
    {
        message = string.Empty;

        // Off Mono/Unix the reflection path is never tried, and the caller gets null with
        // Strings.MonoNotFound as the message.
        if (!IsMonoOnUnix())
        {
            message = Strings.MonoNotFound;

            return null;
        }

        var machineCode = ReadMachineId(out message);

        if (string.IsNullOrEmpty(machineCode))
        {
            // Keeps the more specific message from ReadMachineId when it set one.
            if (string.IsNullOrEmpty(message))
            {
                message = Strings.MachineCodeEmpty;
            }

            HttpErrorHandler.LogError(Strings.MachineCodeErrorMsg + message, null);

            return null;
        }

        // A code equal to DummyMachineCode is only logged; it is still hashed and returned.
        if (machineCode == DummyMachineCode)
        {
            HttpErrorHandler.LogError(Strings.DummyMachineCode, null);
        }

        return HashToHex(machineCode);
    }

    public static string GetRawMachineId()
    {
        string message;
        return ReadMachineId(out message);
    }

    public static string ReadMachineId(out string message)
    {
        message = string.Empty;

        try
        {
            // Each type is resolved from the assembly named in Strings.DummyMonoAssembly, and a
            // missing one yields null, not an exception.
            var hardwareExtractorType = GetType(Strings.HardwareExtractor);
            var resultType = GetType(Strings.Result);
            var networkInformationType = GetType(Strings.NetworkInformation);

            if (hardwareExtractorType == null ||
                resultType == null ||
                networkInformationType == null)
            {
                message = GetErrorMessage(Strings.DummyMonoReflectionError);

                return null;
            }

            var extractorProperty = hardwareExtractorType.GetProperty(Strings.Extractor, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
            var valueProperty = resultType.GetProperty(Strings.Value);
            // The overload is chosen by Value's property type plus a string, so this lookup is
            // skipped when Value is missing.
            var getNetworkInformationMethod = valueProperty == null ? null : networkInformationType.GetMethod(Strings.GetNetworkInformation, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public, null, new Type[] { valueProperty.PropertyType, typeof(string) }, null);

            if (extractorProperty == null ||
                valueProperty == null ||
                getNetworkInformationMethod == null)
            {
                message = GetErrorMessage(Strings.DummyMonoPropertyError);

                return null;
            }

            // The property is static, so no instance is passed; its result is the object whose
            // Value is fed to the method.
            var extractorResult = extractorProperty.GetValue(null, null);

            if (extractorResult == null)
            {
                message = Strings.ExtractorPropertyNull;

                return null;
            }

            var extractorValue = valueProperty.GetValue(extractorResult, null);

            if (extractorValue == null)
            {
                message = Strings.ValuePropertyNull;

                return null;
            }

            var machineCode = getNetworkInformationMethod.Invoke(null, new object[] { extractorValue, Strings.MAC });

            // A null result gives null; otherwise surrounding whitespace is trimmed.
            return machineCode?.ToString().Trim();
        }
        catch (Exception ex)
        {
            // Any reflection or invocation failure is reported with the exception's type name and
            // message, logged, and turned into a null result.
            message = Strings.DummyMonoException + ex.GetType().Name + Strings.ExceptionMessage + ex.Message;
            HttpErrorHandler.LogException(ex);
            return null;
        }
    }

    internal static string HashToHex(string machineCode)
    {
        if (string.IsNullOrEmpty(machineCode))
        {
            return null;
        }

        byte[] hashBytes;

        using (var hash = SHA256.Create())
        {
            hashBytes = hash.ComputeHash(Encoding.UTF8.GetBytes(machineCode));
        }

        // Each of the 32 hash bytes becomes two uppercase hex digits, giving 64 characters; for
        // example, byte 10 becomes 0A.
        var sb = new StringBuilder(hashBytes.Length * 2);

        foreach (var b in hashBytes)
        {
            sb.Append(b.ToString("X2", System.Globalization.CultureInfo.InvariantCulture));
        }

        return sb.ToString();
    }

    private static Type GetType(string name)
    {
        return Type.GetType($"{name}, {Strings.DummyMonoAssembly}", false);
    }

    private static string GetErrorMessage(string name)
    {
        return $"{name}: {Strings.DummyMonoError}";
    }
}
