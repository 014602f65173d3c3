using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Seldevik
{
    /// <summary>
    /// 속성 복사 도움 클래스
    /// </summary>
    public static class ReflectionUtil
    {
        /// <summary>
        /// 공개 속성을 기준으로 DeepCopy를 수행하는 메서드
        /// </summary>
        public static void DeepCopy(object source, object result)
        {
            // Only public instance properties are read. A property is copied only when the target
            // has one with the same name and type and a public setter.
            var properties = source.GetType().GetProperties();
            var forCloneableProperties = result.GetType().GetProperties();

            // 받아온 속성을 순회한다.
            foreach (var sourceProperty in properties)
            {
                // 이름과 타입이 같고 설정 가능한 속성을 찾는다
                var resultProperty = forCloneableProperties.FirstOrDefault(resultPropertyToFind =>
                resultPropertyToFind.Name == sourceProperty.Name && resultPropertyToFind.PropertyType == sourceProperty.PropertyType && resultPropertyToFind.GetSetMethod() != null);
                // 원본 클래스와 복사할 클래스 내에 해당 속성이 존재하는 경우
                if (resultProperty != null)
                {
                    // 원본 클래스 내 속성이 Value타입(int, bool, double 등)이거나 string인 경우엔 바로 복사한다
                    if (sourceProperty.PropertyType.IsValueType || sourceProperty.PropertyType == typeof(string))
                    {
                        // Value types and strings are assigned directly. A struct therefore copies
                        // its fields as they are, with no recursion into them.
                        resultProperty.SetValue(result, sourceProperty.GetValue(source));
                        continue;
                    }

                    if (sourceProperty.PropertyType.IsArray)
                    {
                        var sourceObject = sourceProperty.GetValue(source) as Array;
                        if (sourceObject == null)
                            continue;

                        // The element type comes from the runtime array, not from the declared
                        // property type.
                        var arrayResult = Array.CreateInstance(sourceObject.GetType().GetElementType(), sourceObject.Length);

                        for (int i = 0; i < sourceObject.Length; i++)
                        {
                            var sourceElement = sourceObject.GetValue(i);
                            // Value types and strings are kept as they are and a null element stays
                            // null. Other elements need a public parameterless constructor and are
                            // rebuilt by copying their properties.
                            var targetElement = CopyElement(sourceElement);

                            arrayResult.SetValue(targetElement, i);
                        }

                        resultProperty.SetValue(result, arrayResult);
                        continue;
                    }

                    // 원본 클래스 내 속성이 List인지 확인한다
                    if (sourceProperty.PropertyType.IsGenericType &&
                        sourceProperty.PropertyType.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        // 원본 클래스와 복사할 클래스 내에 해당 속성이 List인 경우
                        var sourceList = sourceProperty.GetValue(source) as IList;
                        // A null list is skipped, which leaves the target's current value in
                        // place.
                        if (sourceList == null)
                            continue;

                        // The new list has the property's declared List<T> type. Items are created
                        // from their own runtime types.
                        var resultList = Activator.CreateInstance(resultProperty.PropertyType) as IList;

                        // 각 아이템을 순회하며 복사
                        foreach (var item in sourceList)
                        {
                            var itemCopy = CopyElement(item);
                            resultList.Add(itemCopy);
                        }

                        resultProperty.SetValue(result, resultList);
                        continue;
                    }

                    // 원본 클래스 내 속성이 Dictionary인지 확인한다
                    if (sourceProperty.PropertyType.IsGenericType &&
                        sourceProperty.PropertyType.GetGenericTypeDefinition() == typeof(Dictionary<,>))
                    {
                        // 원본 클래스와 복사할 클래스 내에 해당 속성이 Dictionary인 경우
                        var sourceDictionary = sourceProperty.GetValue(source) as IDictionary;
                        // A null dictionary is skipped, which leaves the target's current value in
                        // place.
                        if (sourceDictionary == null)
                            continue;

                        var resultDictionary = Activator.CreateInstance(resultProperty.PropertyType) as IDictionary;

                        // 각 아이템을 순회하며 복사
                        foreach (DictionaryEntry item in sourceDictionary)
                        {
                            // Value-type and string keys and values are kept as they are. Other
                            // keys and values need parameterless constructors and are copied by
                            // their properties.
                            var keyCopy = CopyElement(item.Key);
                            var valueCopy = CopyElement(item.Value);

                            resultDictionary.Add(keyCopy, valueCopy);
                        }

                        resultProperty.SetValue(result, resultDictionary);
                        continue;
                    }

                    // 원본 클래스 내 속성이 List와 Dictionary 모두 아닌 다른 클래스인 경우
                    var sourceValue = sourceProperty.GetValue(source);
                    if (sourceValue == null)
                        continue;

                    // The copy uses the runtime type of the value, so a derived instance stays
                    // derived. That type needs a public parameterless constructor.
                    var resultValue = Activator.CreateInstance(sourceValue.GetType());

                    // 해당 클래스에 대해서 DeepCopy 수행
                    DeepCopy(sourceValue, resultValue);

                    resultProperty.SetValue(result, resultValue);
                }
            }
        }

        private static object CopyElement(object value)
        {
            if (value == null)
                return null;
            var type = value.GetType();
            if (type.IsValueType || type == typeof(string))
                return value;
            var copy = Activator.CreateInstance(type);
            DeepCopy(value, copy);
            return copy;
        }
    }

}
