using System;
using System.IO;
using System.Linq;
using Acr.Settings;
using DaltaNor.ViewModels;
using DaltaNor.Views;
using UglyToad.PdfPig;
using Xunit;
using static DaltaNor.Views.HomePage;

namespace DaltaNor.Tests
{
    public class CalCheckTests
    {
        static StringWriter Capture()
        {
            var output = new StringWriter();
            Console.SetOut(output);
            return output;
        }

        static App StartLicensed(string answers = "")
        {
            var app = TestApp.Start(answers);
            App.strLicState = "FullNonExpiring";
            return app;
        }

        static string Folder => Directory.CreateDirectory(Path.Combine(TestApp.Home, "ZenroTra")).FullName;

        static string PdfText(string path)
        {
            using (var pdf = PdfDocument.Open(path))
                return pdf.NumberOfPages + ": " + string.Join(" ", pdf.GetPage(1).GetWords().Select(w => w.Text));
        }

        [Fact]
        public void ViewShowsExpectedReadAndSpanErrorAndCreatesThatRecordsPdf()
        {
            var output = Capture();
            var app = StartLicensed("yes\n");
            string name = "PT1_20240305_090702", path = Folder + "/" + name;
            File.WriteAllLines(path + ".txt", new[] { "Cal Check", "File: " + path, "Tag: PT1", "Model: 3051", "Device ID: 0011", "DD: 0101.ffo",
                "Date: 2024-03-05", "Time: 09:07:02 AM", "Technician: Jo", "Notes: bench", "PV: OUT", "URV: 100 %", "LRV: 0 %", "Number of Points: 5",
                "Calibrator: Fluke 754, SN: 1, Cal Due: 2026-01-01", "Calibration Type: As Found", "Signed by: Jo Smith",
                "xx=0.5 %", "xx=25.0 %", "xx=49.00 %", "xx=75.3 %", "xx=nan %" });
            File.WriteAllText(Folder + "/CalibrationDataFF.txt", "{\"tag\":\"PT1\",\"model\":\"3051\",\"date\":\"2024-03-05\",\"deviceID\":\"0011\",\"filename\":\"" + path
                + "\",\"notes\":\"bench\",\"calType\":\"Found\",\"signature\":\"Jo Smith\"}\n");

            HomeMenuViewModel.Instance.CalCheckCommand.Execute(null);
            TestApp.Do(app, "row 0", "tap View");

            var screen = TestApp.Screen(app);
            Assert.Contains("Calibration Type: As Found", screen);
            Assert.Contains("row 0: 1 | 0.0 % | 0.5 % | 0.50%", screen);
            Assert.Contains("row 2: 3 | 50.00 % | 49.00 % | 1.00%", screen);
            Assert.Contains("row 3: 4 | 75.0 % | 75.3 % | 0.30%", screen);
            Assert.Contains("row 4: 5 | 100 % | nan % | Calc Err", screen);

            TestApp.Do(app, "tap PDF");
            Assert.Contains("[pdf] " + path + ".pdf", output.ToString());
            var text = PdfText(path + ".pdf");
            Assert.StartsWith("1: ", text);
            Assert.Contains("Tag: PT1", text);
            Assert.Contains("3 50.00 % 49.00 % 1.00%", text);
            Assert.Contains("Signed by: Jo Smith 2024-03-05", text);
        }

        [Fact]
        public void CalibratorsAreAddedEditedDeletedAndUsed()
        {
            var output = Capture();
            var app = StartLicensed();
            HomePage.Instance.SetDetailPage(MenuPages.CalCheckCalibrator);
            Assert.Contains("No saved Calibrators", output.ToString());

            TestApp.Do(app, "tap New", "type Manufacturer Fluke", "type Model 754", "type SerialNum 123", "type ExpDate 2026-01-01", "tap Save", "tap Back",
                "tap New", "type Manufacturer Tegam", "type Model 940", "type SerialNum 77", "type ExpDate 2027-02-02", "tap Save", "tap Back");
            Assert.Equal("Fluke,754,123,2026-01-01\nTegam,940,77,2027-02-02\n", File.ReadAllText(Folder + "/CalibratorData.txt"));
            Assert.Contains("row 1: Tegam | 940 | 77 | 2027-02-02", TestApp.Screen(app));

            TestApp.Do(app, "row 1", "tap Edit", "type SerialNum 78", "tap Save", "tap Back", "row 0", "tap Edit", "tap Delete");
            Assert.Equal("Tegam,940,78,2027-02-02", File.ReadAllText(Folder + "/CalibratorData.txt").Trim('\uFEFF', '\n'));
            Assert.Contains("Delete successful", output.ToString());

            TestApp.Do(app, "row 0", "tap Use");
            Assert.Equal("Tegam 940, SN: 78, Cal Due: 2027-02-02", Settings.Current.Get<string>("CurrentCalibrator"));
        }
    }
}
