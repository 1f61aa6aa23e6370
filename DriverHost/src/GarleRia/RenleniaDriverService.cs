/*
 * Runs as a Windows service whose start loads the filter driver, then starts the request pipe
 * server and a heartbeat monitor. Stop and shutdown only log.
 */
using System;
using System.ComponentModel;
using System.ServiceProcess;
using DriverHost;

namespace GarleRia
{
    public class RenleniaDriverService : ServiceBase
    {
        private IContainer components;

        public RenleniaDriverService()
        {
            InitializeComponent();
        }

        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(RenleniaDriverService));

        protected override void OnStart(string[] args)
        {
            Log.Info("RenleniaDriverService is starting...");

            try
            {
                // The load result is ignored, and TryLoadFilterDriver does not throw, so the pipe
                // server and monitor start even when the driver failed to load.
                FilterDriverClient.TryLoadFilterDriver();

                // The server and monitor are not kept in fields, so OnStop has nothing to stop. An
                // exception from either start is logged, and because OnStart then returns
                // normally, the service still reports as started.
                new DriverServicePipeServer().Start();
                new HeartbeatMonitor().Start();
            }
            catch (Exception e)
            {
                Log.Error("Could not start RenleniaDriverService", e);
            }
        }

        protected override void OnStop()
        {
            Log.Info("RenleniaDriverService is stopping...");
        }

        protected override void OnShutdown()
        {
            Log.Info("RenleniaDriverService is shutting down...");

            base.OnShutdown();
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes designer components only when called from Dispose, not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.ServiceName = "Service1";
        }

        #endregion
    }
}
