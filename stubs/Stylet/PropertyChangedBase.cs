// Part of the project's stand-in for the Stylet MVVM library (not the library itself).
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Stylet
{
    public abstract class PropertyChangedBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyOfPropertyChange([CallerMemberName] string propertyName = "")
        {
            OnPropertyChanged(propertyName);
        }

        public void NotifyOfPropertyChange<TProperty>(Expression<Func<TProperty>> property)
        {
            Expression body = property.Body;
            if (body is UnaryExpression unary)
                body = unary.Operand;
            if (!(body is MemberExpression member))
                throw new ArgumentException("The expression must name a property, e.g. () => this.Name", nameof(property));
            OnPropertyChanged(member.Member.Name);
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
