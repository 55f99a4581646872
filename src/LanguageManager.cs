/*
 * Switches the interface language by replacing the merged resource dictionary whose source path
 * contains "Language/" with Language/{name}.xaml, then reloads the texts, sets the process
 * language and publishes LanguageChangedEventArg. Without a prior SetEventAggregator call the
 * switch still happens, but nothing is announced.
 */
using Stylet;
using System;
using System.Linq;
using System.Windows;

namespace nordeTia.DynamikLight
{
    /// <summary>
    /// Published after the interface language changed.
    /// </summary>
    public class LanguageChangedEventArg
    {
    }

    /// <summary>
    /// Switches the interface language: "zh-CN" or "en". The texts live in Language/{name}.xaml,
    /// merged into the application resources.
    /// </summary>
    public static class LanguageManager
    {
        private static IEventAggregator eventAggregator;
        private static string currentLanguage = "zh-CN";

        public static void SetEventAggregator(IEventAggregator aggregator)
        {
            eventAggregator = aggregator;
        }

        public static string CurrentLanguage
        {
            get => currentLanguage;
            // There is no equality check, so setting the current language again reloads the
            // dictionary and republishes.
            set
            {
                currentLanguage = value;

                var dictionaries = Application.Current.Resources.MergedDictionaries;
                // Only the first matching dictionary is replaced, keeping its place in the merge
                // order; if none is found, the new one is appended.
                var old = dictionaries.FirstOrDefault(x => x.Source != null && x.Source.OriginalString.Contains("Language/"));
                var dictionary = new ResourceDictionary { Source = new Uri($"pack://application:,,,/Language/{value}.xaml") };
                if (old != null)
                    dictionaries[dictionaries.IndexOf(old)] = dictionary;
                else
                    dictionaries.Add(dictionary);

                Language.ReadLanguage();
                Utils.Utils.SetProcessLanuage(value);
                eventAggregator?.Publish(new LanguageChangedEventArg());
            }
        }
    }
}
