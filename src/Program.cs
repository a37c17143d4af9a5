/*
 * Reads a command name from the arguments, prints the usage text when it is missing or unknown,
 * and otherwise runs one job and returns 0, or 1 on any failure. Every job first sets the
 * connection strings and makes sure the middle database exists. Then it goes through
 * SettingService, and the sync jobs also use the product or facture services. LoadSetting runs
 * before any job that reads CurrentSetting, so the branch given on the command line is applied
 * first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Garnono.Hamgamsaz.DAL.Garnono.ViewModels;
using Garnono.Hamgamsaz.DAL.SepandGarnonoMiddle.Model;
using Garnono.Hamgamsaz.DAL.SepandGarnonoMiddle.ViewModels.Settings;
using Garnono.Hamgamsaz.Services.Sepand;
using Garnono.Hamgamsaz.Services.SepandGarnonoMiddle.FactureService;
using Garnono.Hamgamsaz.Services.SepandGarnonoMiddle.ProductService;
using Garnono.Hamgamsaz.Services.SepandGarnonoMiddle.Settings;

namespace Garnono.Hamgamsaz
{
    /// <summary>
    /// The start: each command builds the connection strings, makes sure the middle database exists
    /// and runs one job through the services, as the settings and sync screens did.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Printed when no command or an unknown command is given; each line names a command, its
        /// arguments and what it does.
        /// </summary>
        private const string Commands = @"دستورات:
  branches                               شعبه های سپند و دوره های مالی پیوست
  options <fiscalPeriodId>               گزینه های تنظیمات یک دوره مالی
  save-setting name=value ...            ذخیره تنظیمات یک شعبه (نام ها همان پارامترهای SaveCurrentSetting)
  load-setting [branchId]                بارگذاری تنظیمات
  sync-products [branchId]               همگام سازی کالاها
  factures <from> <to> [branchId]        صورتحساب های همگام نشده
  sync-factures <from> <to> [branchId]   ارسال صورتحساب ها به پیوست";

        public static int Main(string[] args)
        {
            string[] known = { "branches", "options", "save-setting", "load-setting", "sync-products", "factures", "sync-factures" };
            if (args.Length == 0 || !known.Contains(args[0]))
            {
                Console.WriteLine(Commands);
                // With no arguments the usage is a help request and exits with 0; an unknown
                // command is an error and exits with 1.
                return args.Length == 0 ? 0 : 1;
            }

            try
            {
                // The connection strings must be set before the middle context reads its model
                // connection string.
                ConnectionString.SetConnectionString();
                using (SepandGarnonoMiddleEntities context = new SepandGarnonoMiddleEntities(ConnectionString.GetConnectionStringForSepandMiddle().ModelConnectionString))
                {
                    // Creates the middle database on first use; the context is disposed at once
                    // because later jobs open their own.
                    context.Database.CreateIfNotExists();
                }

                SettingService settingService = new SettingService();
                switch (args[0])
                {
                    case "branches":
                        BaseSetting baseSetting = settingService.GetBaseSetting();
                        baseSetting.SepandBranches.ForEach(b => Console.WriteLine($"شعبه {b.Id}: {b.Name}"));
                        baseSetting.FiscalPeriod.ForEach(p => Console.WriteLine($"دوره مالی {p.Id}: {p.Name} ({p.StartDate:yyyy-MM-dd} تا {p.EndDate:yyyy-MM-dd})"));
                        break;
                    case "options":
                        // A missing or non-numeric period id throws here, and the catch below
                        // turns that into exit code 1.
                        GarnonoSettingViewModel options = settingService.GetGarnonoSetting(short.Parse(args[1]));
                        foreach (PropertyInfo list in typeof(GarnonoSettingViewModel).GetProperties())
                        {
                            Console.WriteLine(list.Name + ":");
                            // Every public property of the view model is read as a list whose
                            // items have Id and Name, bound at run time through dynamic.
                            foreach (dynamic item in (IEnumerable)list.GetValue(options))
                            {
                                Console.WriteLine($"  {item.Id}: {item.Name}");
                            }
                        }
                        break;
                    case "save-setting":
                        // Each argument is split at its first '=' only, so "a=b=c" gives key "a"
                        // and value "b=c". A bare "a" gets an empty value, which SaveSetting
                        // treats as not given. A repeated key makes ToDictionary throw.
                        SaveSetting(settingService, args.Skip(1).Select(a => a.Split('=', 2)).ToDictionary(a => a[0], a => a.Length > 1 ? a[1] : ""));
                        Console.WriteLine("تنظیمات ذخیره شد");
                        break;
                    case "load-setting":
                        if (LoadSetting(settingService, args.ElementAtOrDefault(1)))
                        {
                            Console.WriteLine("اولین اجرای برنامه: تنظیماتی ذخیره نشده است");
                        }
                        else
                        {
                            // Only the public static properties are listed, read with a null
                            // target.
                            foreach (PropertyInfo value in typeof(CurrentSetting).GetProperties(BindingFlags.Public | BindingFlags.Static))
                            {
                                Console.WriteLine($"{value.Name}: {value.GetValue(null)}");
                            }
                        }
                        break;
                    case "sync-products":
                        LoadSetting(settingService, args.ElementAtOrDefault(1));
                        new SyncProductService().StartSyncProductFromSepandToGarnono();
                        Console.WriteLine("همگام سازی کالاها انجام شد");
                        break;
                    default:
                        // For the facture commands the branch is the fourth argument, after the
                        // two dates.
                        LoadSetting(settingService, args.ElementAtOrDefault(3));
                        // For example, "factures <from> <to> 3" gives branch 3, and without a
                        // fourth argument the branch is null.
                        int? branchId = args.Length > 3 ? int.Parse(args[3]) : (int?)null;
                        // Invariant culture makes a date string parse the same way whatever the
                        // machine's locale.
                        var factures = new NotSyncedFactureService().GetNotSyncedFactures(DateTime.Parse(args[1], CultureInfo.InvariantCulture), DateTime.Parse(args[2], CultureInfo.InvariantCulture), branchId);
                        if (args[0] == "factures")
                        {
                            foreach (var facture in factures)
                            {
                                Console.WriteLine($"صورتحساب {facture.Id} ({facture.Date:yyyy-MM-dd HH:mm}) مبلغ {facture.TotalPrice} گرد کردن {facture.RoundAmount} مشتری {facture.MemberId} {facture.MemberName}");
                                facture.Items.ForEach(i => Console.WriteLine($"  {i.ProductType} {i.ProductId} کالای {i.MerchandiseId}: {i.Quantity} × {i.UnitPrice} تخفیف {i.DiscountPrice} مالیات {i.TaxPrice}"));
                            }
                            // This break leaves the switch, so "factures" only lists and never
                            // sends.
                            break;
                        }
                        GarnonoSettingViewModel garnonoSetting = settingService.GetGarnonoSetting(CurrentSetting.FiscalPeriodId);
                        SyncFactureService syncFactureService = new SyncFactureService();
                        // Members are synced before the factures that refer to them are sent, with
                        // the same list and setting for both calls.
                        syncFactureService.SyncMembers(factures, garnonoSetting);
                        syncFactureService.SendFacturesToGarnono(factures, garnonoSetting);
                        Console.WriteLine($"{factures.Count} صورتحساب به پیوست ارسال شد");
                        break;
                }
                return 0;
            }
            catch (Exception exception)
            {
                // GetBaseException reaches the innermost cause, so an error thrown inside
                // SaveCurrentSetting and wrapped by Invoke still shows its own message.
                Console.WriteLine(exception.GetBaseException().Message);
                return 1;
            }
        }

        /// <summary>
        /// The first-run check, then the given branch's row; true when no setting is stored yet.
        /// </summary>
        private static bool LoadSetting(SettingService settingService, string branchId)
        {
            bool isFirstRun = settingService.IsAppRunForTheFirstTimeAndInitialCurrentSetting();
            // A branch is applied only when a setting is already stored and a branch was given; on
            // a first run the branch argument is ignored.
            if (!isFirstRun && !string.IsNullOrEmpty(branchId))
            {
                settingService.InitialBranchCurrentSetting(int.Parse(branchId));
            }
            return isFirstRun;
        }

        /// <summary>
        /// Calls SaveCurrentSetting with its parameters taken by name; a nullable one may be left out.
        /// </summary>
        private static void SaveSetting(SettingService settingService, Dictionary<string, string> values)
        {
            MethodInfo save = typeof(SettingService).GetMethod(nameof(SettingService.SaveCurrentSetting));
            object[] arguments = save.GetParameters().Select(p =>
            {
                Type type = Nullable.GetUnderlyingType(p.ParameterType);
                // Parameters are matched by name; a key that matches no parameter is ignored.
                if (values.TryGetValue(p.Name, out string value) && value != "")
                {
                    // The string is converted to the parameter's type, or to its underlying type
                    // for a nullable one, so "12" for an int? parameter becomes the int 12.
                    return Convert.ChangeType(value, type ?? p.ParameterType, CultureInfo.InvariantCulture);
                }
                // A nullable parameter that is left out is passed as null, while a missing
                // non-nullable one stops the save with its name in the message.
                return type != null ? null : throw new Exception($"مقدار {p.Name} مشخص نشده است");
            }).ToArray();
            save.Invoke(settingService, arguments);
        }
    }
}
