using System;
using System.Threading;
using libplctag;
using libplctag.DataTypes;

namespace DalveRo;

/// <summary>
/// Each method builds, initializes and disposes its own tag against LogixKeys.__ip__ and
/// LogixKeys.__path__, so no connection state is kept between calls.
/// </summary>
public class logix
{
    public enum dataTimer
    {
        /// <summary>
        /// The numeric values 0 and 1 matter only if callers cast integers to this enum; readTimer
        /// compares the names alone.
        /// </summary>
        PRE = 0,
        ACC = 1
    }
    /// <summary>
    /// Milliseconds applied to every tag this class creates; 5000 unless the caller sets another,
    /// since a zero timeout is refused.
    /// </summary>
    public int Timeout { get; set; } = 5000;

    public bool[] readBinary(string tagName)
    {
        // Crear el objeto Tag para el programa
        using (Tag<BoolPlcMapper, bool[]> tag = new Tag<BoolPlcMapper, bool[]>()
        {
            Name = tagName,
            Gateway = LogixKeys.__ip__,
            Path = LogixKeys.__path__,
            PlcType = PlcType.ControlLogix,
            Protocol = Protocol.ab_eip,
            Timeout = TimeSpan.FromMilliseconds(Timeout)
        })
        {
            // Intentar inicializar el objeto Tag
            try
            {
                // Inicializar el objeto Tag del programa modelo
                tag.Initialize();

                // Leer el valor booleano del Tag
                return tag.Value;
            }
            catch
            {
                // Rethrowing keeps the original exception and stack trace, so every failure
                // reaches the caller as an exception, never as a false return.
                throw;
            }
        }
    }

    public bool WriteBinary(string tagName, bool[] values)
    {

        using (Tag<BoolPlcMapper, bool[]> tag = new Tag<BoolPlcMapper, bool[]>()
        {
            Name = tagName,
            Gateway = LogixKeys.__ip__,
            Path = LogixKeys.__path__,
            PlcType = PlcType.ControlLogix,
            Protocol = Protocol.ab_eip,
            Timeout = TimeSpan.FromMilliseconds(Timeout)
        })
        {
            try
            {
                // Inicializar el objeto Tag
                tag.Initialize();
                // The value is assigned only after Initialize succeeds, and Write sends whatever
                // the tag holds at that moment.
                tag.Value = values;
                // Escribir el valor del Tag
                tag.Write();

                // The method either returns true or throws, so true carries no information beyond
                // a completed write.
                return true;
            }
            catch
            {
                throw;
            }
        }

    }

    public bool WriteSingleBinary(string tagName, bool value)
    {

        using (Tag<BoolPlcMapper, bool> tag = new Tag<BoolPlcMapper, bool>()
        {
            Name = tagName,
            Gateway = LogixKeys.__ip__,
            Path = LogixKeys.__path__,
            PlcType = PlcType.ControlLogix,
            Protocol = Protocol.ab_eip,
            Timeout = TimeSpan.FromMilliseconds(Timeout)
        })
        {
            try
            {
                // Inicializar el objeto Tag
                tag.Initialize();
                tag.Value = value;
                // Escribir el valor del Tag
                tag.Write();

                return true;
            }
            catch
            {
                throw;
            }
        }

    }

    /// <summary>
    /// Gives the named flag a momentary pulse: written true, held, then written false through the
    /// same tag.
    /// </summary>
    public bool WriteOneShotBinary(string tagName)
    {

        using (Tag<BoolPlcMapper, bool> tag = new Tag<BoolPlcMapper, bool>()
        {
            Name = tagName,
            Gateway = LogixKeys.__ip__,
            Path = LogixKeys.__path__,
            PlcType = PlcType.ControlLogix,
            Protocol = Protocol.ab_eip,
            Timeout = TimeSpan.FromMilliseconds(Timeout)
        })
        {
            try
            {
                // Inicializar el objeto Tag
                tag.Initialize();
                tag.Value = true;
                // Escribir el valor del Tag
                tag.Write();
                // The flag stays true for about one second before being cleared, and the calling
                // thread is blocked for that whole time; a failure on the second write leaves the
                // flag set to true.
                Thread.Sleep(1000);
                tag.Value = false;
                // Escribir el valor del Tag
                tag.Write();

                return true;
            }
            catch
            {
                throw;
            }
        }

    }



    /// <summary>
    /// Cantidad de tag numericos Int que necesito leer de corrido,
    /// esto puede ser útil si es más perfomatico para mi que todos esten corridos
    /// </summary>
    /// <param name="tagName">el nombre del tag que quiero leer</param>
    /// <param name="qty">la cantidad de elementos Int que quiero leer a partir del especificado en el nombre</param>
    public int[] readSingleInteger(string tagName, int qty)
    {
        // Crear el objeto Tag para el programa
        using (Tag<DintPlcMapper, int[]> tag = new Tag<DintPlcMapper, int[]>()
        {
            Name = tagName,
            Gateway = LogixKeys.__ip__,
            Path = LogixKeys.__path__,
            PlcType = PlcType.ControlLogix,
            Protocol = Protocol.ab_eip,
            Timeout = TimeSpan.FromMilliseconds(Timeout),
            ElementCount = qty


        })
        {
           
            // Intentar inicializar el objeto Tag
            try
            {
                // Inicializar el objeto Tag del programa modelo
                tag.Initialize();

                // Leer el valor del Tag
                return tag.Value;
            }
            catch
            {

                throw;
            }
        }
    }

    /// <summary>
    /// leer un solo entero de ese tag
    /// </summary>
    /// <param name="tagName">el nombre del tag que quiero leer</param>
    public int readSingleInteger(string tagName)
    {
        // Crear el objeto Tag para el programa
        using (Tag<DintPlcMapper, int> tag = new Tag<DintPlcMapper, int>()
        {
            Name = tagName,
            Gateway = LogixKeys.__ip__,
            Path = LogixKeys.__path__,
            PlcType = PlcType.ControlLogix,
            Protocol = Protocol.ab_eip,
            Timeout = TimeSpan.FromMilliseconds(Timeout),
            
        })
        {
            // Intentar inicializar el objeto Tag
            try
            {
                // Inicializar el objeto Tag del programa modelo
                tag.Initialize();

                // Leer el valor del Tag
                return tag.Value;
            }
            catch
            {

                throw;
            }
        }
    }

    public bool writeSingleInteger(string tagName, int value)
    {
        // Crear el objeto Tag para el programa
        using (Tag<DintPlcMapper, int> tag = new Tag<DintPlcMapper, int>()
        {
            Name = tagName,
            Gateway = LogixKeys.__ip__,
            Path = LogixKeys.__path__,
            PlcType = PlcType.ControlLogix,
            Protocol = Protocol.ab_eip,
            Timeout = TimeSpan.FromMilliseconds(Timeout)
        })
        {
            try
            {
                // Inicializar el objeto Tag
                tag.Initialize();
                tag.Value = value;
                // Escribir el valor del Tag
                tag.Write();

                return true;
            }
            catch
            {
                throw;
            }
        }
    }

    /// <summary>
    /// Returns the timer's PRE or ACC member divided by 1000, treating the stored value as
    /// milliseconds and reporting whole seconds.
    /// </summary>
    public int readTimer(string tagName, dataTimer data)
    {
        int seconds;

        // Crear el objeto Tag para el programa
        using (Tag<DintPlcMapper, int> tag = new Tag<DintPlcMapper, int>()
        {
            Name = tagName + (data == dataTimer.ACC ? ".ACC" : ".PRE"),
            Gateway = LogixKeys.__ip__,
            Path = LogixKeys.__path__,
            PlcType = PlcType.ControlLogix,
            Protocol = Protocol.ab_eip,
            Timeout = TimeSpan.FromMilliseconds(Timeout),
           
              
        })
        {
            // Intentar inicializar el objeto Tag
            try
            {
                // Inicializar el objeto Tag del programa modelo
                tag.Initialize();

                // Leer el valor del Tag
                int value = tag.Value;

                // PRE and ACC are converted the same way; data chooses the timer member read.
                switch (data)
                {
                    case dataTimer.PRE:
                            // Integer division truncates toward zero, so a preset of 2500 ms reads
                            // as 2 seconds and anything under 1000 ms reads as 0.
                            seconds = value/1000;
                        break;
                    case dataTimer.ACC:
                            seconds = value/1000;
                        break;
                    // Reached only by a dataTimer value cast from an integer outside 0 and 1; the
                    // result is then 0, whatever the tag holds.
                    default: seconds = 0;
                        break;
                }

                return seconds;
            }
            catch
            {

                throw;
            }
        }
    }
}
