/*
 * Connects a service, then a CPU over a LAN connection, then one variable on that CPU, each step
 * starting from the previous step's Connected event. Once the variable is connected it is read
 * over and over, with each finished read starting the next one. The read handler tracks how much
 * the first element changes between reads and prints the largest, smallest and average change. All
 * state sits in static fields that only this chain of handlers touches.
 */
using System;
using System.Windows.Forms;
using VALVINOR.AN.PviServices;


namespace ConsoleApplication2
{
    class Program
    {
        private static Service service;
        private static Cpu cpu;
        private static Variable variable;
        /// <summary>
        /// Running statistics kept by variable_ValueRead; MinInterval starts at 1000 so that any
        /// positive change below 1000 replaces it.
        /// </summary>
        private static int MaxInterval = 0;
        private static int MinInterval = 1000;
        private static int AvgInterval = 0;
        private static int CalInterval = 0;
        private static int LastValue = 0;
        private static int Count = 0;
        [STAThread]
        static void Main(string[] args)
        {
            Console.WriteLine("Connecting Service ...");

            // Create a new Service object. 
            service = new Service("Service");

            // Register the Error and Connected event handlers.            
            service.Error += new PviEventHandler(Error);
            service.Connected += new PviEventHandler(service_Connected);

            // Connect the Service.            
            service.Connect();

           // Runs a message loop with no form, which keeps the process alive while the connection
           // events arrive.
           Application.Run();
        } 

        // Connected event handler for the Service. 
        private static void service_Connected(object sender, PviEventArgs e)
        {
            Console.WriteLine("Service Connected Error=" + e.ErrorCode.ToString());

            cpu = new Cpu(service, "Cpu");

            // Connection settings are set before cpu.Connect below.
            cpu.Connection.DeviceType = DeviceType.AnsyLan;

            cpu.Connection.ANSLTcp.DestinationIpAddress = "192.168.10.10";
           
        
            cpu.Connected += new PviEventHandler(cpu_Connected);
            cpu.DateTimeRead += new VALVINOR.AN.PviServices.CpuEventHandler(cpu_DateTimeRead);
  
            Console.WriteLine("Connecting Cpu ...");
            // Connect the CPU.
            cpu.Connect();

        } 
        // Connected event handler for the Cpu. 
        private static void cpu_Connected(object sender, PviEventArgs e)
        {
            Console.WriteLine("Cpu Connected Error=" + e.ErrorCode.ToString());

            // The result is reported through cpu_DateTimeRead, which was registered before the
            // connect.
            cpu.ReadDateTime();

            variable = new Variable(cpu, "Var_St2.a");
            variable.ValueRead += new PviEventHandler (variable_ValueRead);
            variable.Connected += new PviEventHandler(variable_Connected);
            variable.ExpandMembers = true;
            variable.Connect();
        } 
        // Connected event handler for the Variable. 
        private static void variable_Connected(object sender, PviEventArgs e)
        {

            Console.WriteLine("Variable Connected Error=" + e.ErrorCode.ToString());

            Console.WriteLine("Connecting Variable ...");

            // Starts the read chain; its result arrives in variable_ValueRead, which issues the
            // next read.
            variable.ReadValueEx();
            Console.WriteLine("After variable.ReadValue();");
        } 

        //Error event handler for the Service. 
        private static void Error(object sender, PviEventArgs e)
        {

            Console.WriteLine(String.Format("Error:{0}",  e.ErrorText));
        } 

        // ValueChanged event handler for the Variable.         
        private static void ValueChanged(object sender, VariableEventArgs e)
        {
            Variable variable = (Variable)sender;
            Console.WriteLine(System.DateTime.Now.ToString("yyyy - MM - dd hh: mm:ss.fff") + ":  Value={0}", variable.Value.ToString());
        } 

        //Read the DateTime of the connected Cpu. 
        private static void cpu_DateTimeRead(object sender, CpuEventArgs e)
        {
            Console.WriteLine("CPU DATE: Value = {0}",  e.DateTime.ToString());
        } 


        private static void variable_ValueRead(object sender,  PviEventArgs e)
        {
            Variable variable = (Variable)sender;
            // Change from the previous read. On the first call LastValue is 0, so a reading of
            // 5000 gives 5000, which the three checks below either skip or leave without effect.
            CalInterval = Math.Abs((int)variable.Value[0] -  LastValue);
            // Only changes below 1000 count toward the maximum, and only changes above 0 count
            // toward the minimum.
            if (CalInterval > MaxInterval && CalInterval < 1000)
            {
                MaxInterval = CalInterval;
            }
            if(CalInterval<MinInterval  && CalInterval > 0)
            {
                MinInterval = CalInterval;
            }
            if (CalInterval > 0 &&  CalInterval<1000)
            {
                // Each new sample carries half the weight, with integer truncation: an average of
                // 10 and a change of 21 give (10 + 21) / 2 = 15.
                AvgInterval = (AvgInterval + CalInterval) / 2;
            }
            LastValue = (int)variable.Value[0];
            Count++;
            // Count resets after reaching 101, so the statistics are printed once every 101 reads.
            if (Count > 100)
            {
                Count = 0;
                    Console.WriteLine(" 当前通信延时最大值 {0}；最小值为{1}；平均值为{2} ", MaxInterval, MinInterval, AvgInterval);
            }
            // Asks for the next value right away, so reads follow one another with no delay.
            variable.ReadValueEx();
        }
    }  
} 
