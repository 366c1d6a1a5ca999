/*
 * Sets the controller address and path in LogixKeys before creating logix, then writes several
 * tags and reads them back through one instance, printing each result.
 */
using System;
using DalveRo;

// El controlador y su ruta; con stubs/libplctag es una tabla en memoria
LogixKeys.__ip__ = "127.0.0.1";
LogixKeys.__path__ = "1,0";
logix plc = new logix();

Console.WriteLine($"WriteBinary: {plc.WriteBinary("Valves", new[] { true, false, true })}");
Console.WriteLine($"readBinary: {string.Join(", ", plc.readBinary("Valves[1]"))}");
Console.WriteLine($"WriteSingleBinary: {plc.WriteSingleBinary("Lamp", true)}");
Console.WriteLine($"WriteOneShotBinary: {plc.WriteOneShotBinary("Start")}");
Console.WriteLine($"writeSingleInteger: {plc.writeSingleInteger("Oven.PRE", 2500)}");
Console.WriteLine($"readSingleInteger: {plc.readSingleInteger("Oven.PRE")}");
Console.WriteLine($"readSingleInteger(qty): {string.Join(", ", plc.readSingleInteger("Oven.PRE", 1))}");
// readTimer is given the timer's base name, Oven, and Oven.PRE was written as 2500 two calls
// earlier.
Console.WriteLine($"readTimer: {plc.readTimer("Oven", logix.dataTimer.PRE)}");
