/*
 * Holds the ordered list of lighting device types, which starts as motherboard, graphics card and
 * then DRAM, and lets callers read or set that order through Sequence. Reading Sequence projects
 * the items to their types. Setting it reorders the existing item objects in place instead of
 * creating new ones, so bound views see the same items move.
 */
using nordeTia.DynamikLight.Models;
using Stylet;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace nordeTia.DynamikLight.ViewModels.AtmosSyncViewModels
{
    public class SequenceViewItemModel
    {
        public LightingDeviceType DeviceType { get; set; }
    }
    public class SequenceViewModel : Screen
    {
        private ObservableCollection<SequenceViewItemModel> sequenceViewItemModels;
        public ObservableCollection<SequenceViewItemModel> SequenceViewItemModels
        {
            get
            {
                return sequenceViewItemModels;
            }

            set
            {
                if (Equals(sequenceViewItemModels, value))
                {
                    return;
                }

                sequenceViewItemModels = value;
                // Sequence is derived from this collection, so it is notified as well.
                OnPropertyChanged("Sequence");
                OnPropertyChanged();
            }
        }

        public SequenceViewModel()
        {
            var items = new BindableCollection<SequenceViewItemModel>
            {
                new SequenceViewItemModel(){ DeviceType = LightingDeviceType.MotherBoard },
                new SequenceViewItemModel(){ DeviceType = LightingDeviceType.GraphicsCard },
                new SequenceViewItemModel(){ DeviceType = LightingDeviceType.DRAM }
            };
            // Assigned to the field, so no change notification is raised during construction.
            sequenceViewItemModels = items;
        }
        public IEnumerable<LightingDeviceType> Sequence
        {
            get
            {
                // Deferred projection: enumerating it later reflects the collection's order at
                // that time.
                return SequenceViewItemModels.Select(x => x.DeviceType);
            }
            set
            {
                if (Equals(Sequence, value))
                {
                    return;
                }

                // A null value leaves the order unchanged and only raises the notification.
                if (value == null)
                {
                    OnPropertyChanged();
                    return;
                }

                // Set of items not yet placed; it compares item objects by reference, because
                // SequenceViewItemModel does not override equality.
                var items = new HashSet<SequenceViewItemModel>(SequenceViewItemModels.ToList());
                // Taken before Clear, as the value may be a view of this list.
                value = value.ToList();
                SequenceViewItemModels.Clear();
                foreach (var item in value)
                {
                    // Each requested type takes the first unplaced item of that type; a type
                    // repeated in value, or one with no item left, is skipped.
                    var filtedList = items.Where(dd => dd.DeviceType == item);
                    if (filtedList.Count() > 0)
                    {
                        var filtedItem = filtedList.First();
                        items.Remove(filtedItem);
                        SequenceViewItemModels.Add(filtedItem);
                    }
                }

                // Types missing from value are appended in the set's enumeration order. Example:
                // value [DRAM, MotherBoard] gives DRAM, MotherBoard, GraphicsCard.
                foreach (var item in items)
                {
                    SequenceViewItemModels.Add(item);
                }

                OnPropertyChanged();
            }
        }
    }
}
