// Stand-in for the fingerprint scanner SDK's scanner manager: one virtual scanner is connected
// when the environment variable UFSCANNER_DIR names an existing folder, and none otherwise.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Suprema
{
    public class UFScannerManager
    {
        public UFScannerManager(Form owner)
        {
        }

        // The virtual scanner is never plugged in or out while running, so no event is raised.
        public event UFS_SCANNER_PROC ScannerEvent { add { } remove { } }

        public ScannerList Scanners { get; } = new ScannerList();

        public UFS_STATUS Init()
        {
            Scanners.Items.Clear();
            string dir = Environment.GetEnvironmentVariable("UFSCANNER_DIR");
            if (Directory.Exists(dir))
                Scanners.Items.Add(new UFScanner(dir));
            return UFS_STATUS.OK;
        }

        public UFS_STATUS Uninit()
        {
            Scanners.Items.Clear();
            return UFS_STATUS.OK;
        }

        public class ScannerList
        {
            internal readonly List<UFScanner> Items = new List<UFScanner>();

            public int Count => Items.Count;

            public UFScanner this[int index] => index >= 0 && index < Items.Count ? Items[index] : null;
        }
    }
}
