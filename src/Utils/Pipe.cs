/*
 * Passes one string at a time between processes on this machine over a named pipe with a fixed
 * name. SendData connects as a client, writes the text and closes. WaitData runs a server loop
 * that opens a fresh pipe instance for each client and hands each received string to the callback;
 * it blocks its thread with no exit.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Security.Principal;

namespace nordeTia.DynamikLight.Utils
{
    public static class Pipe
    {
        const string pipeName = "F23FB762-C72D-4B60-B5D2-BA723F89E91E";

        public static void WaitData(Action<string> action)
        {
            while (true)
            {
                using (var server = new NamedPipeServerStream(pipeName, PipeDirection.InOut))
                {
                    try
                    {
                        server.WaitForConnection();

                        if (server.CanRead)
                        {
                            server.ReadMode = PipeTransmissionMode.Byte;

                            using (var reader = new StreamReader(server))
                            {
                                // ReadToEnd returns only when the client closes its end, so each
                                // connection produces one callback carrying everything the client
                                // wrote.
                                string str = reader.ReadToEnd();

                                action?.Invoke(str);
                            }
                        }
                    }
                    catch (IOException ex)
                    {
                        throw ex;
                    }
                }
            }
        }

        public static void SendData(string data)
        {
            try
            {
                using (var client = new NamedPipeClientStream(".", pipeName, PipeDirection.InOut, PipeOptions.None, TokenImpersonationLevel.None))
                {
                    client.Connect();

                    using (var writer = new StreamWriter(client))
                    {
                        writer.Write(data);
                        writer.Flush();
                        // Waits until the server has read the bytes. Only then does disposal close
                        // the pipe, which ends the server's ReadToEnd.
                        client.WaitForPipeDrain();
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
